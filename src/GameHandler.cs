using System;
using UnityEngine;

/// <summary>
/// Base of the per-title game handlers (GameHandlerThief, Money, Detect): the shared callback type,
/// the GameManager shortcut, the purchase age check and the file-I/O error handlers.
/// </summary>
public class GameHandler
{
	public delegate void Proc();

	public GameHandler()
	{
	}

	public static csGameManager GM { get { return C.GM(); } }

	/// <summary>
	/// Guard before a coin purchase. With no age stored yet it opens the age popup (which stores the age
	/// and the purchase limit) and refuses; a price over the stored limit is refused with the same
	/// message as the coin purchase cap.
	/// </summary>
	public static bool checkAgeAndLimit(int price)
	{
		UserInfo userInfo = GM.GameInfo.UserInfo;
		if (string.IsNullOrEmpty(userInfo.Age)) {
			csAgeVerificationPopup.createFromFrefab();
			return false;
		}
		if (price > userInfo.PayPossibleLimit) {
			csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("SH000026"));
			return false;
		}
		return true;
	}

	/// <summary>
	/// A file could not be written (the storage is full, most likely): the storage warning is shown and
	/// the app quits when it is closed.
	/// </summary>
	public static void exceptionQuitFromFileIO(Exception e)
	{
		Debug.LogError(e.Message);
		csPopup.showPopupOK(string.Empty, string.Empty, csGameManager.GetLocalString("ER000015"),
			new csPopup.PopupActionOk((string key) => { Application.Quit(); }),
			new csPopup.PopupActionBack((string key) => { Application.Quit(); }), null);
	}

	/// <summary>
	/// A file that can be fetched again (an image in the cache) could not be written: only the storage
	/// warning is shown.
	/// </summary>
	public static void exceptionFromFileIO(Exception e)
	{
		Debug.LogError(e.Message);
		csPopup.showFitPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetLocalString("ER000015"));
	}
}
