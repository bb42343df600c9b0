using UnityEngine;
using UnityEngine.UI;
using weldarel;

/// <summary>
/// Base of the screens and popups: scene change, toast, popups, and the end of an asset load
/// started with Util.loadingAsset.
/// </summary>
public class ADownload : MonoBehaviour {

	public void loadScene(string sceneName)
	{
		Application.LoadLevel(sceneName);
	}

	public void toastMsg(string msg)
	{
		Debug.Log("Toast: " + msg);
		GameObject go = showPopup("Toast");
		go.GetComponentInChildren<Text>().text = msg;
		Destroy(go, 2f);
	}

	/// <summary>
	/// Called by Util.loadingAsset once the asset is loaded.
	/// </summary>
	public virtual void loadAssetComplete(string assetName, object mParam, Object asset)
	{
	}

	public void showPopupBuySpin()
	{
		showPopup("PopupBuySpin");
	}

	/// <summary>
	/// type 1 is spins, 2 stamina, 3 gold; gold shows in PopupRecieveGift, the others in PopupGiftSpin.
	/// </summary>
	public void showPopupSpinGift(string gift, int type)
	{
		if (type == 3) {
			PopupRecieveGift popup = showPopup("PopupRecieveGift").GetComponent<PopupRecieveGift>();
			popup.title.text = "Lucky Spin";
			popup.desc.text = "You received " + gift + " gold";
			popup.money.text = gift;
			popup.exp.text = "0";
		} else {
			PopupGiftSpin popup = showPopup("PopupGiftSpin").GetComponent<PopupGiftSpin>();
			popup.icon.sprite = Util.createSprite("Images/WheelScene/gift" + type);
			popup.gift.text = "x " + gift + (type == 1 ? " spins" : " stamina");
		}
	}

	/// <summary>
	/// Opens Prefabs/Scene/name under the Canvas.
	/// </summary>
	protected GameObject showPopup(string name)
	{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Scene/" + name, typeof(Object)));
		go.transform.SetParent(GameObject.Find("Canvas").transform, false);
		return go;
	}
}
