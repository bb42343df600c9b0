using UnityEngine;
using weldarel;
using UnityEngine.UI;

/// <summary>
/// The four text fields are filled by the caller; both buttons only close the popup.
/// </summary>
public class PopupRecieveGift : ADownload {

	public Button confirm,cancel;
	public Text exp,money,title,desc;
	// Use this for initialization
	void Start () {
	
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
