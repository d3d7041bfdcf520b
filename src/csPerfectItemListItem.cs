/*
 * One list row for a coin pack. setCoinInfo must come before Start, which hides the row when no
 * pack was given and otherwise shows its name and price.
 */
using UnityEngine;

public class csPerfectItemListItem : MonoBehaviour {
	
	public delegate void TouchItem(csCoinInfo info);
	
	[SerializeField] UILabel _labelCoinName = null;
	[SerializeField] UILabel _labelPrice = null;
	
	private csCoinInfo _info = null;
	private	TouchItem _evTouchItem = null;
	
	// Use this for initialization
	void Start () {
		if(_info == null) {
			gameObject.SetActive(false);
		}
		else {
			_labelCoinName.text = _info.Name;
			// Every "@s" in the SH000005 template is replaced by the price, so a price of 120 puts
			// "120" there.
			string priceStr = csGameManager.GetString("SH000005").Replace("@s", _info.Price.ToString());
			_labelPrice.text = priceStr;
		}
	}
	
	public void setCoinInfo(csCoinInfo info, TouchItem evFunc) {
		_info = info;
		_evTouchItem = evFunc;
	}
	
	public void OnTouchItem() {
		
		if(_evTouchItem != null && _info != null) {
			_evTouchItem(_info);
		}
	}
}
