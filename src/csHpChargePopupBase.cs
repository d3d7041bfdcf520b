/*
 * Shared base for the HP charge popups. It holds the needed HP, the callbacks for cancel,
 * completion, free charge and shop moves, and the request that turns coins into HP.
 * showHpChargePopup chooses between a go-to-shop dialog and a charge popup, loads the popup prefab
 * by type name and attaches the callbacks. A subclass calls sendChargeHp and receiveData handles
 * the server reply. On success evComplete fires before the popup closes.
 */
using UnityEngine;
using System;

public class csHpChargePopupBase : csPopupComponentBase
{
	public delegate void FinishedProc();

	public enum Scene
	{
		Story // ストーリー
		, Shop // ショップ
		, Top // トップ
	}

	/// <summary>
	/// Needed HP set by setData. The default popup shows it in its message.
	/// </summary>
	protected int acq = 0;

	public event FinishedProc evCancel; // ポップアップ内でこのポップを終了したかったらここにdelegateを登録しておく
	public event FinishedProc evComplete; // ポップアップ内でこのポップを終了したかったらここにdelegateを登録しておく
	public event FinishedProc evFreeCharge; // ポップアップ内でこのポップを終了したかったらここにdelegateを登録しておく
	public event FinishedProc evMoveShop; // ポップアップ内でこのポップを終了したかったらここにdelegateを登録しておく


	public void setData(int needHp)
	{
		acq = needHp;
	}

	/// <summary>
	/// The prefab name is the type name without its first two characters. For example,
	/// csCoinToHpDefaultPopup loads CoinToHpDefaultPopup from the Ticket folder under the main
	/// root.
	/// </summary>
	public static T createInstanceFromPrefab<T>() where T :UnityEngine.Component {
		string className = typeof(T).ToString();
		className = className.Substring(2); // cs の２文字をカットすればprefab済み

		T popup = csAssistFunc.LoadTargetProjectPrefab<T>(C.MAINROOT(), "Ticket", className);
		return popup;
	}

	protected override void Awake()
	{
		base.Awake();

		// Puts this panel one depth above the current foreground so the popup draws over what is
		// already shown.
		int depth = getForegroundDepth();
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		if (panel != null) {
			panel.depth = depth + 1;
		}
	}

	private void OnDestroy()
	{
	}

	public static csHpChargePopupBase showHpChargePopup(Scene scene, int curCoin, int needHp, bool isAutoUseHp, string sceMasterid, FinishedProc evCancel, FinishedProc evComplete, FinishedProc evFreeCharge)
	{
		// Forwards with no shop callback, so a yes in the shop dialog moves straight to the shop
		// scene.
		return showHpChargePopup(scene, curCoin, needHp, isAutoUseHp, sceMasterid, evCancel, evComplete, evFreeCharge, null);
	}
	
	// 必要なHpから表示するポップアップを切り替えます
	public static csHpChargePopupBase showHpChargePopup(Scene scene, int curCoin, int needHp, bool isAutoUseHp, string oldSceneNo, FinishedProc evCancel, FinishedProc evComplete, FinishedProc evFreeCharge, FinishedProc evMoveShop)
	{
		csHpChargePopupBase popup = null;

		// no HP
		int needSubHp = needHp - C.GM().GameInfo.StatusInfo.HP;
		if (needSubHp > C.GM().GameInfo.StatusInfo.Coin) {
			// -----------------------------------------------------
			string strMess1 = csGameManager.GetString("CM000061").Replace("@d",needHp.ToString());
			
			csPopup.showFitPopupYESNO(string.Empty,
			                          string.Empty,
			                          strMess1,
			                          (string key)=>{
				// yesボタン
				
				if (evMoveShop != null) {
					evMoveShop();
				}else{
					C.GM().MoveSceneNoStack(csGameManager.SceneState.SHOP, new csSceneSwapData()); // move scene.
				}
			},
			(string key)=>{
				// noボタン
				if (evCancel != null) {
					evCancel();
				}
			},
			csGameManager.GetString("CM000062"),
			csGameManager.GetString("CM000063")
			);
			// -----------------------------------------------------
			
		}else{
			// HPが足りて無いからポップアップ出すよ（増やしたいHPの値が引数から取得可能であること）
			csCoinToHpDefaultPopup comp = createInstanceFromPrefab<csCoinToHpDefaultPopup>();
			popup = comp;
		}

		// Null when the shop dialog was shown, so the callbacks then live only in that dialog's
		// lambdas.
		if (popup != null) {
			popup.setData(needHp);
			popup.evCancel = evCancel;
			popup.evComplete = evComplete;
			popup.evFreeCharge = evFreeCharge;
			popup.evMoveShop = evMoveShop;
		}

		return popup;
	}

	// 閉じるボタン、支払いなしだったら前の画面に戻るだけ
	public void OnCloseOnly()
	{
		this.OnBack();
	}

	// 閉じるボタン、支払いが発生している状態だったら、支払わずにまた画面に戻る※entryStage.csに戻る
	public void OnClose()
	{
		// delegate call
		if (evCancel != null) {
			// evCancel runs before OnBack, while OnCloseOnly closes without firing it.
			evCancel();
		}
		
		this.OnBack();
	}

	// 完了：HPを消費して、増やして、次のシーンに行きます
	public void OnComplete()
	{
		// delegate call
		if (evComplete != null) {
			// Only notifies; closing is left to the caller, and receiveData calls OnBack right
			// after.
			evComplete();
		}
	}

	// ショップに飛ばしてもらう
	public void OnMoveShop()
	{
		if (evMoveShop != null) {
			// delegate
			evMoveShop();
		}
		else {
			OnMoveShopOnly();
		}
	}
	
	// ショップに飛ばす
	public void OnMoveShopOnly()
	{
		// ショップに移動する
		GM.ClearSceneStack(); // ショップで以前のシーンにモドって「５枚」リクエストが何回も来るのを阻止
		GM.MoveSceneNoStack(csGameManager.SceneState.SHOP,new csSceneSwapData());
	}

	// 完了：無料でHPを消費して、増やして、次のシーンに行きます
	public void OnFreeCharge()
	{
		// delegate call
		if (evFreeCharge != null) {
			evFreeCharge();
		}
	}
	
	
	// HPを貰います.
	// HPを渡す
	protected void sendChargeHp(int num)
	{
		// Sends a direct item purchase with num as the count, and the reply goes to receiveData.
		string[] param = { "item_id", "10000",
			"cnt",  num.ToString()
		};
		GM.NetMgr.SendPacket(param, csNetManager.Url_Type.ShopBuyDirectItem,this.gameObject, receiveData);
	}

	/// <summary>
	/// Returns false only for a null or empty reply, and true for any other. Only a reply that
	/// passes jsoResultCheck for ShopBuyDirectItem updates the status and completes.
	/// </summary>
	private	bool receiveData(csNetManager.Url_Type type, string jsonStr) {
		// エラー項目なしであれば処理実施
		if ((jsonStr == null) || (jsonStr.Equals(string.Empty))) {
			// ネットワークエラー
			return false;
		}

		JSONObject jsonObj = new JSONObject (jsonStr);

		// エラーのjsonのチェック
		if (jsoUtil.jsoResultCheck (jsonObj)) {
			switch (type) {
			// The reply's parameters are parsed before OnComplete, so evComplete handlers run
			// after they are applied. Then the popup closes.
			case csNetManager.Url_Type.ShopBuyDirectItem:
				// コインの消費してます
				csGameManager.jsoParsingDirectItemCommonParameter(jsonObj);

				// complete the popup
				OnComplete();
				
				// BackPop.
				this.OnBack();
				break;
			}
		}

		return true;
	}
}
