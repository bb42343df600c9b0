// Stand-in for the Unity engine (not available here): cameras, renderers, sprites, animation, audio and 2D physics.
// Nothing is drawn or played: these hold the state the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An orthographic camera looking down -z; screen is Screen.width x Screen.height pixels.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public static Camera main { get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go != null ? go.GetComponent<Camera>() : null; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (w.y - c.y) / (2 * orthographicSize) + 0.5f, w.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Vector3 WorldToScreenPoint(Vector3 w) { Vector3 v = WorldToViewportPoint(w); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
		/// <summary>
		/// The name argument is ignored and the offset always lands in mainTextureOffset, whereas
		/// Unity sets the texture property that the name picks.
		/// </summary>
		public void SetTextureOffset(string n, Vector2 o) { mainTextureOffset = o; }
	}

	/// <summary>Art: a blank placeholder with the name the code asks for.</summary>
	public class Sprite : Object
	{
		public Rect rect = new Rect(0, 0, 64, 64);
		public Vector2 pivot = new Vector2(32, 32);
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0)); } }
		public static Sprite Placeholder(string name) { return new Sprite { name = name }; }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		Material mMaterial;
		public Material material { get { return mMaterial ?? (mMaterial = new Material()); } set { mMaterial = value; } }
		/// <summary>
		/// A fixed one-unit box at the transform's position, whereas Unity gives the bounds of the
		/// geometry actually rendered.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public float startWidth, endWidth;
		public int positionCount { get { return positions.Length; } set { Array.Resize(ref positions, value); } }
		public void SetPosition(int i, Vector3 p) { positions[i] = p; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		public Vector3[] normals = new Vector3[0];
		/// <summary>
		/// Normals are kept here, whereas Unity's Clear removes all vertex data, normals included.
		/// </summary>
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; }
		/// <summary>
		/// Every normal is set to -z whatever the triangles are, whereas Unity computes them from
		/// the triangles.
		/// </summary>
		public void RecalculateNormals() { normals = new Vector3[vertices.Length]; for (int i = 0; i < normals.Length; i++) normals[i] = Vector3.forward * -1; }
	}
	public class MeshFilter : Component { public Mesh mesh = new Mesh(); public Mesh sharedMesh { get { return mesh; } set { mesh = value; } } }

	/// <summary>Holds the state the scripts play; no animation is computed.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;
		public string CurrentState { get; private set; }
		readonly Dictionary<string, object> mParams = new Dictionary<string, object>();
		public void Play(string state) { CurrentState = state; }
		public void Play(string state, int layer) { CurrentState = state; }
		public void Play(string state, int layer, float normalizedTime) { CurrentState = state; }
		public void SetFloat(string n, float v) { mParams[n] = v; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool loop = true;
		public float duration = 1f;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Does nothing here; Unity removes the particles already emitted.
		/// </summary>
		public void Clear() { }
		/// <summary>
		/// A fresh MainModule on each read, tied to no system, so setting its loop changes nothing
		/// here, unlike Unity.
		/// </summary>
		public MainModule main { get { return new MainModule(); } }
		public struct MainModule { public bool loop { get; set; } }
	}

	public class AudioClip : Object { public float length = 1f; }
	/// <summary>Sound is a device: nothing is played, the calls are kept as state.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float v) { }
	}

	// ---- 2D physics: only triggers from overlaps of the colliders the scene gives ------------------------------------
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f, mass = 1f, angularVelocity;
		public bool isKinematic;
	}
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody2D r = t.GetComponent<Rigidbody2D>(); if (r != null) return r; } return null; }
		}
		/// <summary>World-space axis-aligned box of the collider.</summary>
		internal abstract Rect Box();
		protected Vector2 Center() { Vector3 s = transform.lossyScale; return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y); }
		internal virtual bool Overlaps(Collider2D o)
		{
			if (this is CircleCollider2D a && o is CircleCollider2D b) return Vector2.Distance(a.Center(), b.Center()) <= a.WorldRadius() + b.WorldRadius();
			// Boxes are tested as axis-aligned and ignore rotation, whereas Unity tests the real
			// shapes.
			Rect r1 = Box(), r2 = o.Box();
			return r1.xMin <= r2.xMax && r2.xMin <= r1.xMax && r1.yMin <= r2.yMax && r2.yMin <= r1.yMax;
		}
		public Bounds bounds { get { Rect r = Box(); return new Bounds(r.center, new Vector3(r.width, r.height, 0)); } }
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Rect Box()
		{
			Vector3 s = transform.lossyScale; Vector2 c = Center();
			float w = Mathf.Abs(size.x * s.x), h = Mathf.Abs(size.y * s.y);
			return new Rect(c.x - w / 2, c.y - h / 2, w, h);
		}
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float WorldRadius() { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); }
		internal override Rect Box() { Vector2 c = Center(); float r = WorldRadius(); return new Rect(c.x - r, c.y - r, 2 * r, 2 * r); }
	}
	public class TouchScreenKeyboard
	{
		public string text = "";
		public bool done, active;
		public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard { text = text, active = true }; }
	}
}

namespace UnityEngine
{
	public class UnityException : System.Exception { public UnityException(string message) : base(message) { } }
	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 world) { return cam == null ? (Vector2)world : (Vector2)cam.WorldToScreenPoint(world); }
	}
}
