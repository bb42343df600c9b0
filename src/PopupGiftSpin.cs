using UnityEngine;
using weldarel;
using System.Net.Mail;     
using System.Net.Security; 
using System.Security.Cryptography.X509Certificates; 
using UnityEngine.UI;

/// <summary>
/// The icon and gift fields are filled by whoever spawns the popup; both buttons only close it.
/// </summary>
public class PopupGiftSpin : ADownload{

	public Image icon;
	public Text gift;
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void close()
	{
		Destroy (gameObject);
	}

	public void okClick()
	{
		Destroy (gameObject);
	}
}
