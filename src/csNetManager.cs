/*
 * Both public senders start the same send coroutine. The only difference is whether the loading
 * indicator and the error popup are used. send builds the form from the caller's pairs and fills
 * in any identity fields the caller left out. It then posts the form and calls exactly one
 * callback. That callback's bool result decides whether a foreground request shows the popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲームサーバーとの通信.
/// Posts the request's key/value pairs with the user's identity to C.ServerUrl + the Url_Type name,
/// and hands the reply body to the caller: a reply whose result check fails goes to onError when one
/// is given, else to onReceive; a transport failure goes to onError, else to the network error popup.
/// Callbacks are dropped when their owner object has been destroyed meanwhile.
/// </summary>
public class csNetManager : MonoBehaviour
{
	public enum Url_Type
	{
		// リソース
		ResourceLastVersion,
		ResourceLastFiles,
		// ユーザー
		UserLoginWithoutId,
		UserTryMoveDevice,
		UserSetActiveLog,
		// マイページ
		MyGetUserState,
		MyGetMapUserState,
		MyGetHp,
		MyGetMissionUserState,
		MyGetSeasonStageState,
		MyGetUserStageInfo,
		MyRegistFavoCharNo,
		MyRegistMoveDevice,
		MyRegistUserName,
		MyShareCharge,
		MyTrySerialCode,
		MyEndTutorial,
		MyAnalyticsLog,
		// ストーリー
		STGetScenario,
		STGetSideScenario,
		STGetSiori,
		STGetSioriList,
		STSetSiori,
		STGetSceneList,
		STEndScene,
		STEndStage,
		STEndRoute,
		STEndSideScene,
		STDoOverAgain,
		STReturnToBranchFromBad,
		// サイドストーリー
		SSStoryState,
		SSInquireToMoe,
		SSClearInquire,
		// ダウト・推理
		DoubtStartDoubt,
		DoubtGetDoubt,
		DoubtEndDoubt,
		DoubtEndAll,
		DTGetLiarSelection,
		DTReturnReinvestigation,
		DTGetReinvestigationInfo,
		DTEndReinvestigation,
		DTEndReinvestigationStage,
		DTEndLiarSelection,
		// ガチャ・ミッション
		GachaGetLoginGachaStatus,
		GachaDoLoginGacha,
		GachaDoStardustGacha,
		GachaGetMissionList,
		GachaAddMisionReward,
		GachaGetMovieReward,
		MissionGetMission,
		MissionEndMission,
		// ショップ・課金
		ShopGetCoinAndGeneralItemList,
		ShopBuyGeneralItem,
		ShopBuyDirectItem,
		ShopBuyPackageItem,
		ShopUseARItem,
		PaymentSetAge,
		PaymentCoinRecord,
		PaymentSendReceipt,
		// お知らせ・設定・その他
		NoticeGetNotice,
		NoticeGetNoticeList,
		NoticeSetNoticeReceiveItem,
		PushSetStatus,
		HelpGetQuestionAndAnswerList,
		WebInquiry,
		// テスト
		StaffJumpScene,
		TestAppInfo,
		TestGetRow,
		TestGetScenario,
		TestResetSideStoryStatus,
		TestScenarioYongOngoing,
		TestRecordPlayTime,
	}

	/// <summary>
	/// 通信可能か.
	/// </summary>
	public bool IsNetWorkOn
	{
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}

	/// <summary>
	/// 通信（ローディング表示あり）.
	/// </summary>
	public void SendPacket(string[] keyValues, Url_Type type, GameObject owner, Func<Url_Type, string, bool> onReceive, Func<Url_Type, string, bool> onError = null, object userData = null)
	{
		StartCoroutine(send(keyValues, type, owner, onReceive, onError, true));
	}

	/// <summary>
	/// 裏で通信（ローディング表示・エラーポップアップなし）.
	/// </summary>
	public void SendBackgroundPacket(string[] keyValues, Url_Type type, GameObject owner, Func<Url_Type, string, bool> onReceive, Func<Url_Type, string, bool> onError)
	{
		StartCoroutine(send(keyValues, type, owner, onReceive, onError, false));
	}

	private IEnumerator send(string[] keyValues, Url_Type type, GameObject owner, Func<Url_Type, string, bool> onReceive, Func<Url_Type, string, bool> onError, bool isForeground)
	{
		WWWForm form = new WWWForm();
		List<string> keys = new List<string>();
		// Entries are read as key, value pairs. A trailing key with no value is dropped, so 5
		// entries give 2 fields. The keys list lets the identity step skip fields the caller
		// already set.
		for (int i = 0; i + 1 < keyValues.Length; i += 2)
		{
			form.AddField(keyValues[i], keyValues[i + 1]);
			keys.Add(keyValues[i]);
		}
		// ユーザー識別（リクエストが自分で送るものはそのまま）
		UserInfo user = C.GM().GameInfo.UserInfo;
		// The value read here is stored on the user info, so later requests skip the PlayerPrefs
		// lookup.
		if (string.IsNullOrEmpty(user.Uuid))
		{
			user.Uuid = PlayerPrefs.GetString("ID");	// 機種変更で消された後も端末のID（csGameInfo.getGUID が保存したもの）
		}
		string[] identity = { "user_id", user.UserID, "uuid", user.Uuid, "device", C.getDevice(), "app_version", Extras.GetAppVersion() };
		for (int i = 0; i < identity.Length; i += 2)
		{
			// A field the caller sent keeps the caller's value. The form never gets the same
			// identity field twice.
			if (!keys.Contains(identity[i]))
			{
				form.AddField(identity[i], identity[i + 1]);
			}
		}

		if (isForeground)
		{
			C.GM().DrawLoading();
		}
		// The endpoint path is the enum member's name, so renaming a Url_Type member changes the
		// URL it posts to.
		WWW www = new WWW(C.ServerUrl + type.ToString(), form);
		yield return www;
		// Loading stops before the owner check, so the indicator is cleared even when the
		// callbacks are dropped.
		if (isForeground)
		{
			C.GM().StopLoading();
		}

		// 持ち主が破棄されていたら何もしない
		if ((object)owner != null && owner == null)
		{
			// Reached only when an owner was given and has since been destroyed. The object cast
			// tests the plain reference, while Unity's == reports a destroyed object as null. A
			// null owner therefore never cancels the callbacks.
			yield break;
		}

		bool isValid;
		if (!string.IsNullOrEmpty(www.error))
		{
			MyDebug.Log("csNetManager " + type + " error: " + www.error);
			if (onError == null)
			{
				isValid = false;
			}
			else
			{
				// 呼び出し側は res_message を読むので、同じ形の返事にして渡す
				string message = www.error.Replace("\\", "\\\\").Replace("\"", "\\\"");
				// Backslashes and quotes are escaped so the error text stays a valid JSON string.
				// res_code -1 marks the failure as a transport failure.
				isValid = onError(type, "{\"res_code\":-1,\"res_message\":\"" + message + "\",\"res_data\":{}}");
			}
		}
		else if (onError != null && !jsoUtil.jsoResultCheck(new JSONObject(www.text)))
		{
			isValid = onError(type, www.text);
		}
		else
		{
			isValid = onReceive(type, www.text);
		}

		// 有効な返事がなかった（通信エラー、またはサーバーが断った：その理由を出す）
		if (!isValid && isForeground)
		{
			// A reason is read from the reply only when the transport succeeded. A transport
			// failure, or an empty res_message, shows the generic ER000002 text. Background
			// requests never reach this popup.
			string reason = string.IsNullOrEmpty(www.error) ? jsoUtil.jsoStringRead(new JSONObject(www.text), "res_message") : "";
			csPopup.showPopup(ePOPUP_TYPE.OK, csGameManager.GetLocalString("ER000001"), reason.Length > 0 ? reason : csGameManager.GetLocalString("ER000002"));
		}
	}
}
