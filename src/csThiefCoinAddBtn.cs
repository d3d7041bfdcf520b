/*
 * Opens the coin list popup when OnShowCoinPop is invoked.
 */
using UnityEngine;

public class csThiefCoinAddBtn : MonoBehaviour {
	
	public void OnShowCoinPop(){
		csCoinListPopup.createInstanceFromPrefab();
	}
}
