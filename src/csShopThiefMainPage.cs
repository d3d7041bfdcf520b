/*
 * Shop entry screen. It sets a localized subtitle in Awake, and its button handlers open the coin
 * list popup, the full item list, or an item list limited to the beginner IDs read from the string
 * manager.
 */
using UnityEngine;

public class csShopThiefMainPage : csFullSCComponentBase {
    [SerializeField]
	private UILabel subtitleLabel;

    protected virtual void Awake()
    {
        // The base Awake runs first, and the subtitle is set after it.
        base.Awake();

        subtitleLabel.text = csGameManager.GetString("SH000024");
    }

	public void OnBack() {
		GM.MovePrevScene();
	}

	public void OnCoins() {
		csCoinListPopup.createInstanceFromPrefab( null );
	}

	public void OnHP() {
		MyDebug.Log( "HP" );
	}

	public void OnPerfect() {
		csPerfectItemListPopup.createInstanceFromPrefab( null, null );
	}

	public void OnBeginner() {
		// The value read under "begineer_item_coin_ids" is passed to the popup unchanged;
		// OnPerfect passes null instead.
		string itemIds = GM.StrMgr.KeyItems.getString( "begineer_item_coin_ids" );
		csPerfectItemListPopup.createInstanceFromPrefab( null, itemIds );
	}
}
