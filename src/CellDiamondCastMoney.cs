using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One diamond-to-money offer of Popup_Cast; idItem is 1-based.
/// </summary>
public class CellDiamondCastMoney : MonoBehaviour {
	public Text Money;
	public Text Diamond;
	public Image icon;
	public int idItem;
}
