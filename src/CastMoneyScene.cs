using UnityEngine;

using UnityEngine.UI;
using ProtoBuf;

/// <summary>
/// Scene whose only action goes back to HomeScene.
/// </summary>
public class CastMoneyScene : ADownload {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void backClick() {
		loadScene("HomeScene");
	}
}
