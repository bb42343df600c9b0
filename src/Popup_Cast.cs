/*
 * Popup that, on Start, builds six cells under gridView, one for each entry 0 to 5 of
 * StaticData.diamondRendMoney. Each cell shows that entry's formatted money with a dollar sign and
 * its diamond amount.
 */
using UnityEngine;
using weldarel;
using UnityEngine.UI;
using System.Collections.Generic;

public class Popup_Cast : ADownload {

	private List<CellDiamondCastMoney> listProfile;
	
	public RectTransform gridView;
	
	// Use this for initialization
	void Start () {
		initGird ();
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

	public void initGird()
	{
		listProfile=new List<CellDiamondCastMoney>();
		for (int i = 0; i < 6; i++) {

			var prefab = Resources.Load("Prefabs/CastMoneyScene/ItemDiamondCastMoney", typeof(Object));
			GameObject cell = Instantiate(prefab) as GameObject;
			cell.transform.SetParent(gridView, false);
			CellDiamondCastMoney cell_item=cell.gameObject.GetComponent<CellDiamondCastMoney>();
			cell_item.Money.text=Util.FormatCurrency(StaticData.diamondRendMoney[i].money)+ "$";
			cell_item.Diamond.text=StaticData.diamondRendMoney[i].diamond+ "";
			// idItem and the icon number are 1-based while the table index is 0-based; for
			// example, i = 0 loads ico_money1.
			cell_item.idItem=i+1;
			cell_item.icon.sprite=Util.createSprite("Images/IAPScene/ico_money"+(i+1));


		}
	}
}
