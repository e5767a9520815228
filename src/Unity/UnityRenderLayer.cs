using UnityEngine;

namespace Ralvelia
{
	// Collects the frame's quads (vertices, UVs, colours) into a Mesh and hands it to the engine with its material.
	// Positions come in game space (x right, y down) and go to Unity's (y up).
	public class UnityRenderLayer
	{
		public Material material;
		public Mesh mesh = new Mesh();
		public Vector3[] vertices;
		public Vector2[] uvs;
		public Color[] colors;
		public int max_quads;
		public int num_quads;
		public int last_quads;

		public UnityRenderLayer(Material m, int max)
		{
			material = m;
			max_quads = max;
			vertices = new Vector3[max * 4];
			uvs = new Vector2[max * 4];
			colors = new Color[max * 4];
			int[] triangles = new int[max * 6];
			for (int i = 0; i < max; i++)
			{
				triangles[i * 6] = i * 4;
				triangles[i * 6 + 1] = i * 4 + 1;
				triangles[i * 6 + 2] = i * 4 + 2;
				triangles[i * 6 + 3] = i * 4;
				triangles[i * 6 + 4] = i * 4 + 2;
				triangles[i * 6 + 5] = i * 4 + 3;
			}
			mesh.vertices = vertices;
			mesh.triangles = triangles;
		}

		public void Begin()
		{
			last_quads = num_quads;
			num_quads = 0;
		}

		// corners clockwise from the top left; uv_lt and uv_rb the sprite's corners on its texture
		public void AddQuad(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, Vector2 uv_lt, Vector2 uv_rb, Color c)
		{
			if (num_quads >= max_quads || c.a <= 0f)
				return;
			int v = num_quads * 4;
			vertices[v] = new Vector3(p0.x, -p0.y, 0f);
			vertices[v + 1] = new Vector3(p1.x, -p1.y, 0f);
			vertices[v + 2] = new Vector3(p2.x, -p2.y, 0f);
			vertices[v + 3] = new Vector3(p3.x, -p3.y, 0f);
			uvs[v] = new Vector2(uv_lt.x, 1f - uv_lt.y);
			uvs[v + 1] = new Vector2(uv_rb.x, 1f - uv_lt.y);
			uvs[v + 2] = new Vector2(uv_rb.x, 1f - uv_rb.y);
			uvs[v + 3] = new Vector2(uv_lt.x, 1f - uv_rb.y);
			colors[v] = colors[v + 1] = colors[v + 2] = colors[v + 3] = c;
			num_quads++;
		}

		public void End()
		{
			for (int v = num_quads * 4; v < last_quads * 4; v++)
				vertices[v] = new Vector3(0f, 0f, 0f);
			mesh.vertices = vertices;
			mesh.uv = uvs;
			mesh.colors = colors;
			Graphics.DrawMesh(mesh, Vector3.zero, Quaternion.identity, material, 0);
		}
	}
}
