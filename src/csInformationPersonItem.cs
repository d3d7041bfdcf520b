/*
 * A list entry for one character profile. Start hides the object, and it stays hidden until Show
 * finds a profile for charNo among the cleared stage ids. When one is found, Show picks a cleared
 * or uncleared look: the name with the colour thumbnail, or a fixed string with the monotone
 * thumbnail. OnTouched passes touches to evItemTouched subscribers. CheckThisItem hides the new
 * marker and writes a PlayerPrefs key built from the character number.
 */
using UnityEngine;
using System.Collections.Generic;

public class csInformationPersonItem : csThiefListItemBase
{

	public void OnTouched()
	{
		if (evItemTouched != null) {
			evItemTouched (this);
		}
	}

	public delegate void InformationPersonItem(csInformationPersonItem item);
	public event InformationPersonItem evItemTouched;

	[SerializeField]
	UILabel	_labelName;

	[SerializeField]
	UITexture _textureThumbnail;

	[SerializeField]
	UITexture _textureThumbnailMonotone;

	[SerializeField]
	GameObject _objNew;

	public int charNo;
	public int index;

	csInformationPerson _informationPerson;
	public csInformationPerson InformationPerson {
		set {
			_informationPerson = value;
		}
		get {
			return _informationPerson;
		}
	}

	public static csInformationPersonItem createInstanceFromPrefab()
	{
		csInformationPersonItem iPerson = csAssistFunc.LoadTargetProjectPrefab <csInformationPersonItem>(C.MAINROOT(), "Information", "InformationPersonItem");
		return iPerson;
	}
	
	csCharProfileInfo _charProfileInfo;
	public csCharProfileInfo CharProfileInfo {
		get {
			return _charProfileInfo;
		}
	}
	
	bool _isClear = false;
	public bool IsClear
	{
		get{ return _isClear;}
	}
	
	// Use this for initialization
	void Start () {
		this.gameObject.SetActive(false);
	}

	public void Show(List<string> clearStageList)
	{
		_charProfileInfo = C.GM ().StrMgr.CharProfile.getThiefLatestProfile (charNo, clearStageList);
		if (_charProfileInfo != null) {

			this.gameObject.SetActive (true);

			// Cleared when the profile has no unlock stage, or when clearStageList contains it;
			// Find returns null when the id is absent, so IsNullOrEmpty tests presence.
			_isClear = string.IsNullOrEmpty (_charProfileInfo.UnlockStageId) || (!string.IsNullOrEmpty(clearStageList.Find (x => x.Equals (_charProfileInfo.UnlockStageId))));

			if (_isClear) {
				_labelName.text = _charProfileInfo.Listname;
			} else {
				_labelName.text = csGameManager.GetString ("CM000137");
			}

			_textureThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile ("THUMB/" + _charProfileInfo.Thumbnail);
			_textureThumbnail.MakePixelPerfect ();
			
			// Both textures share one loaded image, and only which object is active shows the
			// cleared or uncleared look.
			_textureThumbnailMonotone.mainTexture = _textureThumbnail.mainTexture;
			_textureThumbnailMonotone.MakePixelPerfect ();

			_textureThumbnail.gameObject.SetActive(_isClear);
			_textureThumbnailMonotone.gameObject.SetActive(!_isClear);

		}

	}
	
	void OnDestroy()
	{
		// Clearing the event drops every subscriber when the object is destroyed.
		evItemTouched = null;
	}
	
	public void CheckThisItem()
	{
		if (_objNew != null) {
			_objNew.SetActive (false);
		}
		
		// Needs an earlier Show that found a profile, since _charProfileInfo is only set there;
		// for example CharNo 7 gives "kuserkeythiefnewperson007".
		string key = "kuserkeythiefnewperson" +  _charProfileInfo.CharNo.ToString ("000");
		
		// The stored value is the key itself, so only the key's presence is recorded.
		PlayerPrefs.SetString (key, key);
	}


}
