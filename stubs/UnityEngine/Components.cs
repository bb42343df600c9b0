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
		public Color backgroundColor;
		public static Camera main { get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go != null ? go.GetComponent<Camera>() : null; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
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
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
	}

	public class Texture : Object { public int width = 64, height = 64; }
	public class Texture2D : Texture { public Texture2D(int w, int h) { width = w; height = h; } }
	public class Shader : Object { public static Shader Find(string n) { return new Shader { name = n }; } }
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Shader shader;
		public Material() { }
		public Material(Shader s) { shader = s; }
		public Material(Material m) { color = m.color; mainTexture = m.mainTexture; shader = m.shader; }
		public void SetTextureOffset(string n, Vector2 o) { mainTextureOffset = o; }
		public Vector2 GetTextureOffset(string n) { return mainTextureOffset; }
		public void SetColor(string n, Color c) { color = c; }
		public void SetFloat(string n, float f) { }
	}

	/// <summary>Art: a blank placeholder with the name the code asks for.</summary>
	public class Sprite : Object
	{
		public Rect rect = new Rect(0, 0, 64, 64);
		public Vector2 pivot = new Vector2(32, 32);
		public Texture2D texture = new Texture2D(64, 64);
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0)); } }
		public static Sprite Placeholder(string name) { return new Sprite { name = name }; }
		public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) { return new Sprite { texture = t, rect = r, pivot = pivot }; }
		public static Sprite Create(Texture2D t, Rect r, Vector2 pivot, float ppu) { return Create(t, r, pivot); }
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
		public int sortingLayerID;
		Material mMaterial;
		public Material material { get { return mMaterial ?? (mMaterial = new Material()); } set { mMaterial = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public float startWidth, endWidth;
		public Color startColor, endColor;
		public int positionCount { get { return positions.Length; } set { Array.Resize(ref positions, value); } }
		public void SetVertexCount(int n) { positionCount = n; }
		public void SetPosition(int i, Vector3 p) { positions[i] = p; }
		public void SetWidth(float a, float b) { startWidth = a; endWidth = b; }
		public void SetColors(Color a, Color b) { startColor = a; endColor = b; }
	}
	public class TrailRenderer : Renderer { public float time = 1f, startWidth, endWidth; public void Clear() { } }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		public Vector3[] normals = new Vector3[0];
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; }
		public void RecalculateNormals() { normals = new Vector3[vertices.Length]; for (int i = 0; i < normals.Length; i++) normals[i] = Vector3.forward * -1; }
		public void RecalculateBounds() { }
	}
	public class MeshFilter : Component { public Mesh mesh = new Mesh(); public Mesh sharedMesh { get { return mesh; } set { mesh = value; } } }

	public class RuntimeAnimatorController : Object { }
	/// <summary>Holds the state the scripts play; no animation is computed.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;
		public string CurrentState { get; private set; }
		readonly Dictionary<string, object> mParams = new Dictionary<string, object>();
		public void Play(string state) { CurrentState = state; }
		public void Play(string state, int layer) { CurrentState = state; }
		public void Play(string state, int layer, float normalizedTime) { CurrentState = state; }
		public void SetTrigger(string n) { mParams[n] = true; }
		public void SetBool(string n, bool v) { mParams[n] = v; }
		public bool GetBool(string n) { return mParams.TryGetValue(n, out object v) && (bool)v; }
		public void SetFloat(string n, float v) { mParams[n] = v; }
		public void SetInteger(string n, int v) { mParams[n] = v; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool loop = true;
		public float duration = 1f;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
		public void Pause() { isPlaying = false; }
		public MainModule main { get { return new MainModule(); } }
		public struct MainModule { public bool loop { get; set; } }
	}

	public class AudioClip : Object { public float length = 1f; }
	/// <summary>Sound is a device: nothing is played, the calls are kept as state.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float v) { }
	}
	public class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }

	// ---- 2D physics: only triggers from overlaps of the colliders the scene gives ------------------------------------
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f, mass = 1f, angularVelocity;
		public bool isKinematic;
		public void AddForce(Vector2 f) { velocity += f / mass; }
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
			Rect r1 = Box(), r2 = o.Box();
			return r1.xMin <= r2.xMax && r2.xMin <= r1.xMax && r1.yMin <= r2.yMax && r2.yMin <= r1.yMax;
		}
		public bool OverlapPoint(Vector2 p) { return Box().Contains(p); }
		public Bounds bounds { get { Rect r = Box(); return new Bounds(r.center, new Vector3(r.width, r.height, 0)); } }
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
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
	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];
		internal override Rect Box()
		{
			Vector2 c = Center(); Vector3 s = transform.lossyScale;
			float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
			foreach (Vector2 p in points) { x0 = Mathf.Min(x0, p.x * s.x); x1 = Mathf.Max(x1, p.x * s.x); y0 = Mathf.Min(y0, p.y * s.y); y1 = Mathf.Max(y1, p.y * s.y); }
			return points.Length == 0 ? new Rect(c.x, c.y, 0, 0) : new Rect(c.x + x0, c.y + y0, x1 - x0, y1 - y0);
		}
	}

	public class TouchScreenKeyboard
	{
		public string text = "";
		public bool done, active;
		public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard { text = text, active = true }; }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType t) { return Open(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType t, bool autocorrection, bool multiline, bool secure) { return Open(text); }
	}
	public enum TouchScreenKeyboardType { Default, NumberPad }
}

namespace UnityEngine
{
	public class UnityException : System.Exception { public UnityException(string message) : base(message) { } }
	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 world) { return cam == null ? (Vector2)world : (Vector2)cam.WorldToScreenPoint(world); }
	}
}
