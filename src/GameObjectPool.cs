using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps effect objects for reuse, by prefab name. objectPrefabs holds the prefabs known from the
/// scene; CreateAndInitPoolForNotYetCachedObject adds one loaded from Resources by its path.
/// Objects handed out carry their prefab's name, which is how PoolObject knows their type.
/// </summary>
public class GameObjectPool : MonoBehaviour {

	public static GameObjectPool instance;

	public List<GameObject> objectPrefabs = new List<GameObject>();

	private Dictionary<string, List<GameObject>> mPooledObjects = new Dictionary<string, List<GameObject>>();

	void Awake () {
		instance = this;
	}

	void OnDestroy () {
		if (instance == this) {
			instance = null;
		}
	}

	/// <summary>
	/// A pooled object of the type, else a new one from its prefab unless onlyPooled; null when the
	/// type is unknown.
	/// </summary>
	public GameObject GetObjectForType (string objectType, bool onlyPooled = false) {
		List<GameObject> lst;
		if (mPooledObjects.TryGetValue (objectType, out lst) && lst.Count > 0) {
			GameObject go = lst [lst.Count - 1];
			lst.RemoveAt (lst.Count - 1);
			go.transform.SetParent (null, false);
			go.SetActive (true);
			return go;
		}
		GameObject prefab = objectPrefabs.Find (p => p != null && p.name == objectType);
		if (onlyPooled || prefab == null) {
			return null;
		}
		GameObject goNew = Instantiate (prefab);
		goNew.name = objectType;
		return goNew;
	}

	public GameObject CreateAndInitPoolForNotYetCachedObject (string path) {
		GameObject prefab = Resources.Load (path, typeof(GameObject)) as GameObject;
		if (prefab == null) {
			return null;
		}
		if (!objectPrefabs.Exists (p => p != null && p.name == prefab.name)) {
			objectPrefabs.Add (prefab);
		}
		return GetObjectForType (prefab.name);
	}

	/// <summary>
	/// Deactivates the object and keeps it under the pool; false for an object of no known type.
	/// </summary>
	public bool PoolObject (GameObject obj) {
		if (!objectPrefabs.Exists (p => p != null && p.name == obj.name)) {
			return false;
		}
		obj.SetActive (false);
		obj.transform.SetParent (transform, false);
		if (!mPooledObjects.ContainsKey (obj.name)) {
			mPooledObjects [obj.name] = new List<GameObject> ();
		}
		mPooledObjects [obj.name].Add (obj);
		return true;
	}
}
