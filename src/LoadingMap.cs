/*
 * Loads the map prefab picked by idMap, places it under this object and passes the id to the
 * prefab's MapItem so it can fill in its boss and missions.
 */
using UnityEngine;
using System.Collections;

public class LoadingMap : ADownload {

	public int idMap;

	// Use this for initialization
	void Start () {
		weldarel.Util.loadingAsset("", "Prefabs/MapScene/Map"+idMap, null, this);
	}
	
	IEnumerator loadingMap(){
		ResourceRequest request = Resources.LoadAsync("Prefabs/MapScene/Map"+idMap,typeof(Object));
		while( !request.isDone) {
			yield return 0;
		}
		
		GameObject map = (GameObject) Instantiate(request.asset);
		
		// Passing false keeps the prefab's own local layout instead of keeping its world position,
		// which suits UI children under a canvas.
		map.transform.SetParent(this.gameObject.transform,false);
		
		map.GetComponent<MapItem>().initMap(idMap);
	}

	public override void loadAssetComplete (string assetName, object mParam, Object asset)
	{
		base.loadAssetComplete (assetName, mParam, asset);
        
		GameObject map = (GameObject)Instantiate(asset);
		
		map.transform.SetParent(this.gameObject.transform, false);
		
		map.GetComponent<MapItem>().initMap(idMap);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
