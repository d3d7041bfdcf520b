/*
 * Records each activation as a "yyyyMMdd HHmmss:type;" entry, appends it to the entries already
 * held in a local encoded file, saves the combined string and posts it in the background. The file
 * is written before sending. It is removed only when the server response passes jsoResultCheck.
 * Entries from failed sends therefore stay on disk and go out again with the next Send.
 */
using System;
using UnityEngine;

///////////////////////////////////////////////////////////////////
//方  法：csActiveLogManager
//目  的：アクティベートログを管理します
//備忘录：
///////////////////////////////////////////////////////////////////

public class csActiveLogManager : MonoBehaviour
{
		/// <summary>
		/// Device-time format for each entry. Time and type are joined by kCOL_SP, and each entry
		/// ends with kRET_SP.
		/// </summary>
		private const string kDATE_FORMAT = "yyyyMMdd HHmmss";
		private const string kACTIVATELOG_FILENAME = "activatelogfailedlist.sytavan";//送信に失敗した場合を想定して一時保存します。
		private const char kCOL_SP = ':';
		private const char kRET_SP = ';';

		public static readonly string kACTIVE_TYPE_INITIAL = "I";
		public static readonly string kACTIVE_TYPE_COMEBACK = "C";

		//アクティベートログを送信します
		public void Send (string actType)
		{
				if (C.IsActiveLogDebugLog) {
						MyDebug.Log ("******************************* csActiveLogManager Send: type=" + actType);
				}
				sendActivateLog (actType);
		}

		///
		/// アクティベートログ送信処理
		/// actType: アクティベートタイプ 
		/// 
		private void sendActivateLog (string actType)
		{
				string date = null;

				DateTime times = csTimeChecker.getInstance.getDeviceDate ();
				date = times.ToString (kDATE_FORMAT);//"20140312" 24H
	
				string writingData = ""; 
				// readFile returns null when no file exists. String concatenation treats null as
				// empty, so a first entry produces just "yyyyMMdd HHmmss:I;".
				string writeStr = csFileManager.readFile (kACTIVATELOG_FILENAME);
				writingData = writeStr + date + kCOL_SP + actType + kRET_SP;

				string[] param = {"activate_log", writingData};
				if (C.IsActiveLogDebugLog) {
						MyDebug.Log ("csActiveLogManager sendActiveLog requestData:" + writingData);
				}
	
				//ローカルに値を保存します
				csFileManager.writeFile (kACTIVATELOG_FILENAME, writingData);

				//ネットに送ります 
				C.GM().NetMgr.SendBackgroundPacket (param, csNetManager.Url_Type.UserSetActiveLog, gameObject, receiveData, receiveError);
		}

		/// <summary>
		/// 通信成功
		/// </summary>
		/// <returns><c>true</c>, if data was received, <c>false</c> otherwise.</returns>
		/// <param name="type">Type.</param>
		/// <param name="jsonStr">Json string.</param>
		private bool receiveData (csNetManager.Url_Type type, string jsonStr)
		{
				// A null or empty response returns false without touching the file, so the pending
				// list is kept.
				if (jsonStr == null || jsonStr.Equals (string.Empty)) {
						return false;
				}
	
				if (C.IsActiveLogDebugLog) {
						MyDebug.Log ("csActiveLogManager receiveData: " + jsonStr);
				}

				//trueだったら送信終了、falseだったら送信失敗なのでファイルを削除しない
				JSONObject jsonObj = new JSONObject (jsonStr);
				if (jsoUtil.jsoResultCheck (jsonObj)) {
						if (C.IsActiveLogDebugLog) {
								MyDebug.Log ("csActiveLogManager receiveData success");
						}
		
						// Only a passing result clears the file. A failing result leaves every
						// entry in place for the next Send.
						csFileManager.deleteFile (kACTIVATELOG_FILENAME);//ファイルを削除
				} else {
						if (C.IsActiveLogDebugLog) {
								MyDebug.Log ("csActiveLogManager receiveData failed");
						}
				}
	
				return true;
		}

		/// <summary>
		/// 通信失敗
		/// </summary>
		/// <returns><c>true</c>, if error was received, <c>false</c> otherwise.</returns>
		/// <param name="type">Type.</param>
		/// <param name="errorMessage">Error message.</param>
		private bool receiveError (csNetManager.Url_Type type, string errorMessage)
		{
				// Transport errors are only logged, and the pending file is never deleted here.
				if (string.IsNullOrEmpty (errorMessage)) {
						return false;
				}

				if (C.IsActiveLogDebugLog) {
						MyDebug.Log ("csActiveLogManager receiveError " + errorMessage);
				}

				return true;
		}
}
