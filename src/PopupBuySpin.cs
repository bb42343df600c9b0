/*
 * Popup that trades 3 diamonds for 3 wheel spins. With enough diamonds, buyClick updates
 * UserModel, saves, destroys the popup and loads LuckySpinScene. With fewer than 3 diamonds it
 * loads IAPScene and leaves the popup open.
 */
using UnityEngine;
using weldarel;
using System.Net.Mail;     
using System.Net.Security; 
using System.Security.Cryptography.X509Certificates; 

public class PopupBuySpin : ADownload {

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

	public void buyClick()
	{
			if (UserModel.GetInstance ().diamond>=3) {
				UserModel.GetInstance().diamond = UserModel.GetInstance().diamond-3;
				UserModel.GetInstance().wheelCount = UserModel.GetInstance().wheelCount+3;
				UserModel.GetInstance ().saveData ();
				Destroy (gameObject);
				loadScene("LuckySpinScene"); 
		} else 
		{
				loadScene("IAPScene");
		}


	}
}
