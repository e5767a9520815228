// Stand-in for Unity's engine (UnityEngine): only the types and members that the game calls,
// each doing its plain work. Nothing is rendered or played: the example host sets Time, Input
// and Screen, and reads what Application, Debug and Graphics report.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }

		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public void Normalize()
		{
			float m = magnitude;
			if (m > 1E-05f) { x /= m; y /= m; }
			else { x = 0f; y = 0f; }
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ")"; }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public static Quaternion identity { get { Quaternion q = new Quaternion(); q.w = 1f; return q; } }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color Lerp(Color c1, Color c2, float t)
		{
			t = Mathf.Clamp(t, 0f, 1f);
			return new Color(c1.r + (c2.r - c1.r) * t, c1.g + (c2.g - c1.g) * t, c1.b + (c2.b - c1.b) * t, c1.a + (c2.a - c1.a) * t);
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector2 p)
		{
			return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
	}

	public class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed) { generator = new System.Random(seed); }

		// min and max both included
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }

		// max excluded
		public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
	}

	public static class Time
	{
		/// <summary>
		/// deltaTime is a plain field at 1/60 until the host sets it, unlike Unity, where the
		/// engine measures every frame.
		/// </summary>
		public static float deltaTime = 1f / 60f;
		public static float time;
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public enum KeyCode { A, Space, Escape, Tab, Mouse0, Mouse1, Mouse2 }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	// The host sets the state of the frame: touches in screen pixels (y up), keys held,
	// keys pressed this frame (it clears them after the frame).
	public static class Input
	{
		public static List<Touch> touches = new List<Touch>();
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		public static Vector3 acceleration;
		public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int i) { return touches[i]; }
		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return pressed.Contains(k); }
	}

	public static class Application
	{
		public static bool isEditor = false;
		public static bool quit_requested;
		public static string persistentDataPath = ".";

		public static void Quit()
		{
			// Only flags and logs the request, where Unity's closes the player.
			quit_requested = true;
			Console.WriteLine("[engine] Application.Quit");
		}

		public static void OpenURL(string url) { Console.WriteLine("[engine] OpenURL " + url); }

		public static void CaptureScreenshot(string file) { Console.WriteLine("[engine] CaptureScreenshot " + file + " (nothing is rendered)"); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720 until the host sets them, unlike Unity, which reports the real
		/// window.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class Resources
	{
		/// <summary>
		/// Empty: nothing is freed, and unlike Unity's it returns no operation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
	}

	public struct CharacterInfo
	{
	}

	public class Object
	{
		public string name = string.Empty;
	}

	public class Transform
	{
		public Vector3 position;
	}

	public class Component : Object
	{
		public Transform transform = new Transform();
		/// <summary>
		/// A plain field, null until assigned, unlike Unity's camera property, which looked up the
		/// attached Camera.
		/// </summary>
		public Camera camera;
	}

	public class MonoBehaviour : Component
	{
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		/// <summary>
		/// Keeps the direction as given, where Unity's Ray normalizes it.
		/// </summary>
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	// An orthographic camera looking along +z from transform.position.
	public class Camera : Component
	{
		public Color backgroundColor;
		/// <summary>
		/// Starts at 360, where a new Unity camera has 5.
		/// </summary>
		public float orthographicSize = 360f;

		public Ray ScreenPointToRay(Vector3 p)
		{
			float half_h = orthographicSize;
			float half_w = orthographicSize * Screen.width / Screen.height;
			Vector3 origin = transform.position;
			origin.x += (p.x / Screen.width * 2f - 1f) * half_w;
			// The ray starts at the camera's own z, not on the near clip plane as in Unity, and
			// uses the whole screen rather than the camera's pixel rect.
			origin.y += (p.y / Screen.height * 2f - 1f) * half_h;
			return new Ray(origin, new Vector3(0f, 0f, 1f));
		}
	}

	// A box collider: an axis-aligned box of this size around center.
	public class Collider : Component
	{
		public Vector3 center;
		public Vector3 size;

		public bool Raycast(Ray ray, out RaycastHit hit, float max_distance)
		{
			hit = new RaycastHit();
			float t_near = 0f;
			float t_far = max_distance;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 };
			float[] hi = { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
						return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i];
				float t2 = (hi[i] - o[i]) / d[i];
				t_near = Math.Max(t_near, Math.Min(t1, t2));
				t_far = Math.Min(t_far, Math.Max(t1, t2));
				if (t_near > t_far)
					return false;
			}
			hit.point = ray.origin + ray.direction * t_near;
			return true;
		}
	}

	public class Texture2D : Object
	{
		public int width;
		public int height;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Material : Object
	{
		public Texture2D mainTexture;

		/// <summary>
		/// The shader is ignored, where Unity's material keeps it.
		/// </summary>
		public Material(Shader shader) { }
	}

	public class Mesh : Object
	{
		/// <summary>
		/// Plain fields holding the caller's arrays, where setting Unity's vertices, uv or colors
		/// copies the data into the mesh.
		/// </summary>
		public Vector3[] vertices;
		public Vector2[] uv;
		public Color[] colors;
		int[] indices;

		// as in Unity, triangles that index vertices the mesh doesn't have are refused
		public int[] triangles
		{
			get { return indices; }
			set
			{
				foreach (int i in value)
				{
					if (vertices == null || i >= vertices.Length)
					{
						Console.WriteLine("[engine] Mesh.triangles refused: index " + i + " out of the vertices");
						return;
					}
				}
				indices = value;
			}
		}
	}

	// No renderer: a mesh handed over is counted, and its quads (pairs of triangles) up to the first without an area.
	public static class Graphics
	{
		public static int meshes_drawn;
		public static int quads_drawn;

		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer)
		{
			meshes_drawn++;
			if (mesh.triangles == null)
				return;
			for (int t = 0; t < mesh.triangles.Length; t += 6)
			{
				Vector3 a = mesh.vertices[mesh.triangles[t]];
				Vector3 c = mesh.vertices[mesh.triangles[t + 2]];
				if (a.x == c.x && a.y == c.y)
					return;
				quads_drawn++;
			}
		}
	}

	public class AudioClip : Object
	{
		AudioClip() { }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			return c;
		}
	}

	// No sound device: a source keeps what it plays and at what volume.
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1f;
		public float panStereo;
		public bool loop;
		public bool isPlaying;
		public AudioClip last_one_shot;
		public float last_one_shot_volume;

		/// <summary>
		/// isPlaying stays true until Stop, where in Unity it falls back to false once a clip that
		/// does not loop ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }

		// heard at volume * volume_scale
		public void PlayOneShot(AudioClip c, float volume_scale)
		{
			last_one_shot = c;
			last_one_shot_volume = volume * volume_scale;
		}
	}

	public class AudioLowPassFilter : Component
	{
		public float cutoffFrequency = 22000f;
	}
}
