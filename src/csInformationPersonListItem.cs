/*
 * A list entry for one side story. createInstanceFromPrefab loads the prefab and passes the
 * ThiefSideMasterData to Init, and Start later reads that data. Start fills the labels and picks a
 * locked look (lock object, monotone thumbnail, no badge) or an unlocked look (colour thumbnail,
 * plus a new, unread or hidden badge). In both looks the thumbnail is hidden if it fails to load.
 * OnSelectedItem ignores taps while csThiefCloseButton is animating or while the entry is locked.
 * Otherwise it hands the coin handling to GameHandlerThief.useCoinForStory with callbacks.
 */
using UnityEngine;
using System.Collections;

public class csInformationPersonListItem : csThiefListItemBase
{
	[SerializeField]
	UILabel _noLabel;
	
	[SerializeField]
	UILabel	_titleLabel;
	
	[SerializeField]
	UISprite _spriteIcon;
	static string kSPRITENAME_ICON_NEW  = "img_home_ssbadge_new";
	static string kSPRITENAME_ICON_UNREAD  = "img_home_ssbadge_non";
	
	[SerializeField]
	UITexture _textureCharcter;
	
	[SerializeField]
	UITexture _textureCharcterMonotone;
	
	static string kFILENAME_CHARCTER = "img_sum_";
	
	[SerializeField]
	GameObject _objectLock;
	
	public static csInformationPersonListItem createInstanceFromPrefab (ThiefSideMasterData sideMasterData)
	{
		csInformationPersonListItem listItem = csAssistFunc.LoadTargetProjectPrefab <csInformationPersonListItem>(C.MAINROOT(), "Information", "InformationPersonListItem");
		// Init runs right after loading and before Start's first frame, so _sideMasterData is
		// already set when Start reads it.
		listItem.Init (sideMasterData);
		
		return listItem;
	}
	
	ThiefSideMasterData _sideMasterData;
	
	void Start ()
	{
		_noLabel.text = _sideMasterData.StageSubTitle;
		_titleLabel.text = _sideMasterData.StageTitle;
		
		string thumbnail = "THUMB/" + _sideMasterData.ThumbnailForSeasonMap;
		
		if (_sideMasterData.IsLocked) {
			_objectLock.gameObject.SetActive (true);
			_spriteIcon.gameObject.SetActive (false);
			_textureCharcter.gameObject.SetActive (false);
			_textureCharcterMonotone.gameObject.SetActive (true);
			_textureCharcterMonotone.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile (thumbnail);
			// A failed load leaves mainTexture null, and the image is hidden instead of being
			// drawn empty.
			if (_textureCharcterMonotone.mainTexture == null) {
				_textureCharcterMonotone.gameObject.SetActive (false);
			}
		} else {
			_objectLock.gameObject.SetActive (false);
			
			// New takes priority over unread; when neither applies the badge object is hidden.
			if (_sideMasterData.IsNew) {
				_spriteIcon.spriteName = kSPRITENAME_ICON_NEW;
			} else if (_sideMasterData.IsUnRead) {
				_spriteIcon.spriteName = kSPRITENAME_ICON_UNREAD;
			} else {
				_spriteIcon.gameObject.SetActive (false);	
			}
			
			_textureCharcter.gameObject.SetActive (true);
			_textureCharcterMonotone.gameObject.SetActive (false);
			
			_textureCharcter.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile (thumbnail);;
			if (_textureCharcter.mainTexture == null) {
				_textureCharcter.gameObject.SetActive (false);
			}
		}
	}
	
	void Init (ThiefSideMasterData sideMasterData)
	{		
		_sideMasterData = sideMasterData;
	}
	
	public void OnSelectedItem ()
	{
		if (csThiefCloseButton.IsAnimating) {
			return;
		}
		
		if (!_sideMasterData.IsLocked) {
			
			// The first callback moves straight to the side story. The second asks yes/no and, on
			// yes, subtracts NeedCoin and moves a frame later. The third does nothing, and the
			// fourth sends a badge refresh event. Which callback runs is decided inside
			// useCoinForStory.
			GameHandlerThief.useCoinForStory(
				_sideMasterData.NeedCoin, _sideMasterData.StageId, 
				delegate {
					bool isStoryMap = (C.GM().eSceneState == csGameManager.SceneState.STORY_MAP);
					GameHandlerThief.moveSideStory (csGameManager.SceneState.STORY_MAP, _sideMasterData.StageId, _sideMasterData.NeedCoin, isStoryMap);
				}, 
				delegate { 
					string desc_format = csGameManager.GetString("ST000048");
					// For example, a NeedCoin of 300 gives 3, which replaces "@d" in the popup
					// text.
					int desc_coins = _sideMasterData.NeedCoin/100;
					string desc = desc_format.Replace("@d", desc_coins.ToString());
					
					csPopup.showPopupYESNO(string.Empty,string.Empty,desc, delegate(string key)
					{			
						C.GM ().GameInfo.StatusInfo.subCoinForThief(_sideMasterData.NeedCoin);
						// Moving from a coroutine delays the scene change by one frame after the
						// popup callback returns.
						StartCoroutine(delayMoveSideStory(_sideMasterData));
					}, delegate(string key)
					{
					});
				}, 
				delegate {
				}, 
				delegate {
					csGameManager.SendEvent("kobmapbadgerefresh");
				}, false);
		}
	}


	IEnumerator delayMoveSideStory(ThiefSideMasterData data)
	{
		yield return null;
		// This path derives the story-map flag differently from the direct path: it is true when
		// no csAnotherStoryPage exists in the scene.
		bool isStoryMap = (GameObject.FindObjectOfType <csAnotherStoryPage>() == null);	
		GameHandlerThief.moveSideStory (csGameManager.SceneState.STORY_MAP, data.StageId, data.NeedCoin, isStoryMap);
		yield return null;
	}
}
