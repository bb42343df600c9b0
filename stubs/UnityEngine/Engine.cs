// Stand-in for the Unity engine (not available here): the player loop on simulated time, as the Host drives it.
// Life cycle in Unity's order (Awake, OnEnable, Start, FixedUpdate, triggers, Update, coroutines, LateUpdate, OnGUI,
// end-of-frame, destroy), Invoke, Instantiate as a deep copy with references remapped, and scene changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> sObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<(Object obj, float at)> sDestroy = new List<(Object, float)>();
		class InvokeItem { public MonoBehaviour Mb; public string Method; public float At; }
		static readonly List<InvokeItem> sInvokes = new List<InvokeItem>();
		static readonly HashSet<(Collider2D, Collider2D)> sContacts = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>While set, new GameObjects are assets (prefabs): not in the scene, no life cycle.</summary>
		public static bool AssetMode;
		/// <summary>Builds the named scene's objects; set by the Host.</summary>
		public static Action<string> SceneLoader;
		/// <summary>Where logs go; set by the Host.</summary>
		public static Action<string> LogSink = Console.WriteLine;
		/// <summary>Called with the scene being left, before its objects go; set by the Host.</summary>
		public static Action<string> BeforeUnload;
		public static string PendingScene { get; private set; }
		static AsyncOperation sPendingOp;
		public static string CurrentScene { get; private set; } = "";
		static bool sLoading;
		public static bool QuitRequested;

		internal static void Register(GameObject go) { if (!go.mIsAsset) sObjects.Add(go); }
		public static IEnumerable<GameObject> SceneObjects() { return sObjects.Where(g => !g.mDestroyed).ToList(); }

		internal static void SetAsset(GameObject go, bool asset)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.mIsAsset = asset;
				if (asset) sObjects.Remove(t.gameObject); else if (!sObjects.Contains(t.gameObject)) sObjects.Add(t.gameObject);
			}
		}

		// ---- life cycle -------------------------------------------------------------------------------------------
		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb && !mb.gameObject.mIsAsset)
			{
				sBehaviours.Add(mb);
				if (!sLoading && mb.gameObject.activeInHierarchy) Wake(mb);
			}
		}
		static void Wake(MonoBehaviour mb)
		{
			if (!mb.mAwoken) { mb.mAwoken = true; Call(mb, "Awake", null); }
			if (mb.mEnabled && !mb.mOnEnabled && !mb.mDestroyed && mb.gameObject.activeInHierarchy) { mb.mOnEnabled = true; Call(mb, "OnEnable", null); }
		}
		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (nowActive) { if (!sLoading && mb.gameObject.activeInHierarchy) Wake(mb); }
				else if (mb.mOnEnabled && !mb.gameObject.activeInHierarchy) Disable(mb);
			}
		}
		internal static void EnabledChanged(Behaviour b, bool on)
		{
			if (!(b is MonoBehaviour mb)) return;
			if (on) Wake(mb); else if (mb.mOnEnabled) Disable(mb);
		}
		static void Disable(MonoBehaviour mb)
		{
			mb.mOnEnabled = false;
			// Coroutines are also stopped when only enabled is set to false, whereas Unity stops
			// them only when the GameObject is deactivated or the behaviour is destroyed.
			sCoroutines.RemoveAll(c => c.Owner == mb);
			Call(mb, "OnDisable", null);
		}

		// ---- reflection calls ----------------------------------------------------------------------------------------
		static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
		public static MethodInfo FindMethod(Type t, string name)
		{
			if (sMethods.TryGetValue((t, name), out MethodInfo m)) return m;
			for (Type s = t; s != null && s != typeof(MonoBehaviour) && m == null; s = s.BaseType)
				m = s.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return sMethods[(t, name)] = m;
		}
		/// <summary>Calls a message method by name, as Unity does; a method returning IEnumerator runs as a coroutine.</summary>
		public static object Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object r;
			try { r = m.Invoke(m.IsStatic ? null : mb, ps.Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			if (r is IEnumerator e2 && (name == "Start" || name.StartsWith("On"))) { StartCoroutine(mb, e2); return null; }
			return r;
		}

		// ---- coroutines and invoke ---------------------------------------------------------------------------------
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			var c = new Coroutine { Owner = mb, Routine = routine };
			c.Stack.Push(routine);
			sCoroutines.Add(c);
			Step(c);
			return c;
		}
		static bool Ready(Coroutine c)
		{
			object w = c.Waiting;
			if (w is WaitForSeconds) return Time.time >= c.WakeTime;
			if (w is Coroutine sub) return sub.Done;
			if (w is AsyncOperation op) return op.isDone;
			// Any other yielded value resumes on the next coroutine pass after Update, whereas
			// Unity resumes WaitForEndOfFrame at the end of the frame and WaitForFixedUpdate after
			// FixedUpdate.
			return true;
		}
		static void Step(Coroutine c)
		{
			while (!c.Done)
			{
				IEnumerator top = c.Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; c.Stack.Clear(); }
				if (!more)
				{
					if (c.Stack.Count > 0) c.Stack.Pop();
					if (c.Stack.Count == 0) { c.Done = true; sCoroutines.Remove(c); return; }
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator nested) { c.Stack.Push(nested); continue; }
				c.Waiting = cur;
				if (cur is WaitForSeconds ws) c.WakeTime = Time.time + ws.Seconds;
				return;
			}
		}
		static void RunCoroutines()
		{
			foreach (Coroutine c in sCoroutines.ToList())
				if (!c.Done && c.Owner != null && !c.Owner.mDestroyed && Ready(c)) Step(c);
		}
		internal static void AddInvoke(MonoBehaviour mb, string method, float t) { sInvokes.Add(new InvokeItem { Mb = mb, Method = method, At = Time.time + t }); }
		static void RunInvokes()
		{
			foreach (InvokeItem i in sInvokes.Where(i => i.At <= Time.time).OrderBy(i => i.At).ToList())
			{
				if (!sInvokes.Contains(i)) continue;
				sInvokes.Remove(i);
				if (i.Mb != null && i.Mb.isActiveAndEnabled) Call(i.Mb, i.Method, null);
			}
		}

		// ---- destroy --------------------------------------------------------------------------------------------------
		internal static void ScheduleDestroy(Object o, float t) { sDestroy.Add((o, Time.time + t)); }
		/// <summary>
		/// Passing a Transform destroys its whole GameObject here, whereas Unity refuses to destroy
		/// a Transform and logs an error.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if (o.mDestroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform ch in go.transform.mChildren.ToList()) DestroyNow(ch.gameObject);
				foreach (Component c in go.mComponents.ToList()) DestroyComponent(c);
				go.mDestroyed = true;
				go.transform.mParent?.mChildren.Remove(go.transform);
				sObjects.Remove(go);
			}
			else if (o is Component c) { if (c is Transform) DestroyNow(c.gameObject); else { DestroyComponent(c); c.gameObject.mComponents.Remove(c); } }
			else o.mDestroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.mOnEnabled) Disable(mb);
				if (mb.mAwoken) Call(mb, "OnDestroy", null);
				sBehaviours.Remove(mb);
				sInvokes.RemoveAll(i => i.Mb == mb);
				sCoroutines.RemoveAll(x => x.Owner == mb);
			}
			c.mDestroyed = true;
		}

		// ---- Instantiate --------------------------------------------------------------------------------------------
		internal static Object Clone(Object original, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// An Object that is neither a GameObject nor a Component comes back from CopyValue as
			// the same instance, whereas Unity's Instantiate returns a new copy.
			if (src == null) { Object copy = (Object)CopyValue(original, new Dictionary<object, object>()); return copy; }
			var map = new Dictionary<object, object>();
			bool oldMode = AssetMode;
			AssetMode = false;
			GameObject dst = CloneTree(src, map);
			AssetMode = oldMode;
			foreach (var kv in map.ToList())
				if (kv.Key is Component sc && !(kv.Key is Transform)) CopyFields(sc, (Component)kv.Value, map);
				else if (kv.Key is Transform st) CopyTransform(st, (Transform)kv.Value, map);
			dst.name = src.name + "(Clone)";
			if (parent != null) dst.transform.SetParent(parent, false);
			// Awake/OnEnable once the whole copy is there, as Unity does
			foreach (MonoBehaviour mb in dst.GetComponentsInChildren<MonoBehaviour>(true))
			{
				sBehaviours.Add(mb);
				if (!sLoading && mb.gameObject.activeInHierarchy) Wake(mb);
			}
			return original is GameObject ? dst : (Object)map[original];
		}
		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var dst = new GameObject(src.name, src.transform.GetType());
			dst.tag = src.tag; dst.layer = src.layer; dst.mActiveSelf = src.mActiveSelf;
			map[src] = dst; map[src.transform] = dst.transform;
			foreach (Component c in src.mComponents)
				if (!(c is Transform))
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.mGameObject = dst;
					dst.mComponents.Add(n);
					map[c] = n;
				}
			foreach (Transform ch in src.transform.mChildren)
			{
				GameObject cc = CloneTree(ch.gameObject, map);
				cc.transform.mParent = dst.transform;
				dst.transform.mChildren.Add(cc.transform);
			}
			return dst;
		}
		static void CopyTransform(Transform s, Transform d, Dictionary<object, object> map)
		{
			d.localPosition = s.localPosition; d.localRotation = s.localRotation; d.localScale = s.localScale;
			if (s is RectTransform) CopyFields(s, d, map);
		}
		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (t.Assembly == typeof(Engine).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField))))
						yield return f;
		}
		static void CopyFields(object s, object d, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(s.GetType()))
				if (f.DeclaringType != typeof(MonoBehaviour) && !(s is Transform && f.DeclaringType == typeof(Transform)))
					f.SetValue(d, CopyValue(f.GetValue(s), map));
		}
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate) return v;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is Object) return v;
			Type t = v.GetType();
			if (t.IsValueType) return v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && t.IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object x in l) n.Add(CopyValue(x, map));
				return n;
			}
			if (t.IsSerializable && !(v is Delegate))
			{
				object n = Activator.CreateInstance(t, true);
				map[v] = n;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsNotSerialized) f.SetValue(n, CopyValue(f.GetValue(v), map));
				return n;
			}
			return v;
		}

		// ---- scenes -----------------------------------------------------------------------------------------------
		public static AsyncOperation RequestScene(string name)
		{
			PendingScene = name;
			sPendingOp = new AsyncOperation();
			return sPendingOp;
		}
		/// <summary>Clears the scene (keeping DontDestroyOnLoad objects) and builds the named one.</summary>
		public static void LoadScene(string name)
		{
			PendingScene = null;
			if (CurrentScene != "") BeforeUnload?.Invoke(CurrentScene);
			foreach (GameObject go in sObjects.Where(g => g.transform.parent == null && !g.mDontDestroy).ToList()) DestroyNow(go);
			sDestroy.Clear();
			sContacts.Clear();
			CurrentScene = name;
			Time.timeSinceLevelLoad = 0;
			sLoading = true;
			try { SceneLoader?.Invoke(name); } finally { sLoading = false; }
			// the scene's objects wake once all are built and their inspector fields set
			foreach (MonoBehaviour mb in sBehaviours.ToList()) if (!mb.mDestroyed && mb.gameObject.activeInHierarchy) Wake(mb);
			if (sPendingOp != null) { sPendingOp.isDone = true; sPendingOp = null; }
		}

		/// <summary>Forgets everything: a new start of the game in this process.</summary>
		public static void Reset()
		{
			foreach (GameObject go in sObjects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
			sObjects.Clear(); sBehaviours.Clear(); sCoroutines.Clear(); sDestroy.Clear(); sInvokes.Clear(); sContacts.Clear();
			PendingScene = null; sPendingOp = null; QuitRequested = false; CurrentScene = "";
			Time.Reset();
			Input.EndFrame();
		}

		// ---- physics 2D triggers ------------------------------------------------------------------------------------
		static void Physics()
		{
			var cols = sObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.mComponents.OfType<Collider2D>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
					if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
					if (a.Overlaps(b)) now.Add((a, b));
				}
			foreach (var p in now) Contact(p, sContacts.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var p in sContacts.Where(p => !now.Contains(p)).ToList()) Contact(p, "OnTriggerExit2D");
			sContacts.Clear();
			foreach (var p in now) sContacts.Add(p);
		}
		static void Contact((Collider2D a, Collider2D b) p, string msg)
		{
			if (p.a.gameObject != null && !p.a.mDestroyed) foreach (MonoBehaviour mb in p.a.gameObject.mComponents.OfType<MonoBehaviour>().ToList()) if (mb.isActiveAndEnabled) Call(mb, msg, p.b);
			if (p.b.gameObject != null && !p.b.mDestroyed) foreach (MonoBehaviour mb in p.b.gameObject.mComponents.OfType<MonoBehaviour>().ToList()) if (mb.isActiveAndEnabled) Call(mb, msg, p.a);
		}

		// ---- the frame --------------------------------------------------------------------------------------------
		static void Each(string method, Func<MonoBehaviour, bool> cond)
		{
			foreach (MonoBehaviour mb in sBehaviours.ToList())
				if (!mb.mDestroyed && mb.isActiveAndEnabled && cond(mb)) Call(mb, method, null);
		}
		/// <summary>Runs one frame of dt seconds of real (unscaled) time.</summary>
		public static void Frame(float dt)
		{
			Time.Advance(dt);
			foreach (MonoBehaviour mb in sBehaviours.ToList())
				if (!mb.mDestroyed && mb.isActiveAndEnabled && !mb.mStarted) { mb.mStarted = true; Call(mb, "Start", null); }
			// FixedUpdate and the trigger pass run exactly once per frame whatever dt is, whereas
			// Unity runs them zero or more times per frame on a fixed timestep.
			if (Time.timeScale > 0) { Each("FixedUpdate", mb => mb.mStarted); Physics(); }
			Each("Update", mb => mb.mStarted);
			RunInvokes();
			RunCoroutines();
			Each("LateUpdate", mb => mb.mStarted);
			// OnGUI is called once per frame here, whereas Unity calls it once for each GUI event,
			// at least a layout and a repaint each frame.
			Each("OnGUI", mb => mb.mStarted);
			foreach (var d in sDestroy.Where(d => d.at <= Time.time).ToList()) { sDestroy.Remove(d); if (!d.obj.mDestroyed) DestroyNow(d.obj); }
			Input.EndFrame();
			if (PendingScene != null) LoadScene(PendingScene);
		}
	}
}
