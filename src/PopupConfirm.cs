using UnityEngine;
using weldarel;
using UnityEngine.UI;

/// <summary>
/// Both buttons only close the popup; any handling of the choice happens elsewhere.
/// </summary>
public class PopupConfirm : ADownload {

	public Button confirm, cancel;
	public Text txt_confirms, txt_cancels;
	public Text textDes;
	// Use this for initialization
	void Start () {
	
	}

	void OnDestroy() {

	}

	// Update is called once per frame
	void Update () {
	}

	public void close()
	{
		Destroy(gameObject);
	}

	public void okClick()
	{
		Destroy(gameObject);
	}
}
