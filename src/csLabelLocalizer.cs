/*
 * Sets this object's label text once at Start from csGameManager.GetString, using _stringKaitouKey
 * when it is non-empty and otherwise _stringKey.
 */
using UnityEngine;

public class csLabelLocalizer : MonoBehaviour
{
	[SerializeField]	private string _stringKey = string.Empty;			// 通常利用KEY
	[SerializeField]	private string _stringKaitouKey = string.Empty;		// 回答画面 KEY
	[SerializeField]	private string _stringMoneyKey = string.Empty;	// 回答画面（釣銭なし）KEY
	[SerializeField]	private string _stringDetectKey = string.Empty;		// お勘定検知画面（未確定）KEY
	[SerializeField]	private string _stringDetect2Key = string.Empty;	// お勘定検知画面（確定　） KEY

	private void Start()
	{
		UILabel label = gameObject.GetComponent<UILabel>();
		if(label != null)
		{
			// With both keys empty, or with no UILabel, the text from the scene is left unchanged.
			if(!string.IsNullOrEmpty(_stringKaitouKey))
			{
				label.text = csGameManager.GetString(_stringKaitouKey);
			}
			else if(!string.IsNullOrEmpty(_stringKey))
			{
				label.text = csGameManager.GetString(_stringKey);
			}
		}
	}

	private void Update()
	{
	}
}
