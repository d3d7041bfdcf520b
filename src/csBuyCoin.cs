using UnityEngine;

/// <summary>
/// The coin purchase screen of the test menu (TopPage's debug button); the purchase itself is
/// csBuyCoin2's (GM.BuyCoin).
/// </summary>
public class csBuyCoin : MonoBehaviour
{
	/// <summary>
	/// prefabからインスタンス化
	/// </summary>
	public static csBuyCoin getObjectFromPrefab(GameObject parent)
	{
		GameObject item = csAssistFunc.LoadResObj(parent, "Prefabs/Common/BuyCoin");
		return item.GetComponent<csBuyCoin>();
	}
}
