/*
 * Shows one coin pack's thumbnail in a popup and reports whether the player chose to buy it. The
 * factory stores the pack and callback with setData. Start then loads the thumbnail from "THUMB/"
 * plus the pack's Thumbnail name, so setData must run before Start. OnBuy passes true and OnClose
 * passes false to the callback, and both then close the popup.
 */
using UnityEngine;


public class csPerfectItemInfoPopup : csPopupComponentBase {
	
	public delegate void ClosePopup(bool isSelectBuy);
	
	private ClosePopup _evClosePopup = null;
	

	[SerializeField] private UITexture _texThumbnail = null;
	

	private csCoinInfo _coinInfo = null;
	
	public static csPerfectItemInfoPopup createInstanceFromPrefab(csCoinInfo coininfo, ClosePopup ev = null ) {
		
		csPerfectItemInfoPopup ret = csAssistFunc.LoadTargetProjectPrefab<csPerfectItemInfoPopup>(C.MAINROOT(), "Shop", "PerfectItemInfoPopup");
		
		if(ret != null) {
			ret.setData(coininfo, ev);
		}
		
		int depth = csPopup.getForegroundDepth();
		UIPanel panel = ret.GetComponent<UIPanel>();
		// One depth above the current foreground so this popup is drawn over it.
		panel.depth = depth + 1;
		
		return ret;
	}
	
	
	protected override void Start () {
		base.Start();
		
		if(_coinInfo != null) {
			string path = "THUMB/" + _coinInfo.Thumbnail;
			_texThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(path);
			if(_texThumbnail.mainTexture == null) {
				MyDebug.Log ("FAIL TO LOAD t_coins thumbnail ... path is = " + path);
			}
		}
		else {
			MyDebug.Log (" COIN INFO IS NULL ");
		}
	}
	
	private void setData(csCoinInfo info, ClosePopup ev) {
		
		_coinInfo = info;
		_evClosePopup = ev;
	}
	
	public void OnClose() {
		
		if(_evClosePopup != null) {
			_evClosePopup (false);
		}
		
		OnBack ();
	}
	
	public void OnBuy() {
		
		if(_evClosePopup != null) {
			_evClosePopup (true);
		}
		
		OnBack();
		
	}
}
