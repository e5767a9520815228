using UnityEngine;

namespace Ralvelia
{
	// The world camera's script: places and zooms the world camera (world y runs down, Unity's up).
	public class CameraScript : MonoBehaviour
	{
		public void UpdateCamera(Vector2 center, float scale)
		{
			camera.transform.position = new Vector3(center.x, -center.y, -10f);
			camera.orthographicSize = RGame.VIEWPORT_HEIGHT * 0.5f / scale;
		}
	}
}
