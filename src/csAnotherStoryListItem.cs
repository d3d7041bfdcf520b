/*
 * Drives one row of the another-story list. A parent fills the public fields and callbacks, then
 * calls the Show/Hide, status and texture methods to decide what the row displays. Inspector
 * button events are passed on to the assigned Action callbacks, with Index or AnotherMasterData
 * attached so the listener knows which row fired. The three status methods use the same sprite
 * swap and differ only in the sprite name and whether the button stays clickable.
 * InitializeImageTexture loads textures from the THUMB folder only while a slot is still empty, so
 * repeat calls do not reload them.
 */
using UnityEngine;
using System;

public class csAnotherStoryListItem : MonoBehaviour {
	// Inspectorで設定できる、このゲームオブジェクトのアセット
	#region Assets
	[Header("Contents")]
	public GameObject			Contents;

	[Header("Another Story Item")]
	public GameObject			LineGameobject;
	public GameObject			NewMarkGameobject;
	public GameObject			ThumbnailGameobject;
	public Transform			ChapterTransform;

	public UITexture			StoryBackgroundTexture;
	public UISprite				ChapterLineBackgroundTexture;
	public UILabel				StoryLabel;
	public UIButton				StoryButton;
	public UISprite				SpriteOfStoryButton;

	[Header("Thumbnail")]
	public UITexture			ThumbnailTextrure;
	public UILabel				ThumbnailLabel;
	#endregion


	#region Public Field
	/// <summary>
	/// Set by the owner of the list and passed back through OnClickedStoryButton, so it must match
	/// the row's position in that owner's data.
	/// </summary>
	[HideInInspector] public int								Index;
	[HideInInspector] public string								BackgroundFileName;
	[HideInInspector] public string								ThumbnailFileName;
	[HideInInspector] public csAnotherStoryChapterItem			ChapterIndicator;
	[HideInInspector] public ThiefSideMasterData				AnotherMasterData;
	/// <summary>
	/// Any of these callbacks may be left unassigned; the press handlers below then do nothing.
	/// </summary>
	[HideInInspector] public Action<int>						OnClickedStoryButton;
	[HideInInspector] public Action<ThiefSideMasterData>		OnClickedThumbNailPlayButton;
	[HideInInspector] public Action								OnClickedChapterButton;
	#endregion

	#region Readonly & Static Field
	/// <summary>
	/// Sprite names for the three button states, used for both UIButton.normalSprite and the
	/// visible UISprite.
	/// </summary>
	private readonly string LOCKED_SPRITE = "btn_aslist_lock";
	private readonly string READ_SPRITE = "btn_aslist_green";
	private readonly string NEW_SPRITE = "btn_aslist_red";
	#endregion
	
	#region Event from Inspectro 
	/// <summary>
	/// Inspector hook for the story button; it forwards Index so a single listener can serve every
	/// row.
	/// </summary>
	public void OnPressedStoryButton() {
		
		if (this.OnClickedStoryButton != null) {
			
			this.OnClickedStoryButton(this.Index);
		}
	}

	/// <summary>
	/// Sends the whole AnotherMasterData, not the index, so the listener gets the side story's
	/// record directly.
	/// </summary>
	public void OnPressedThumbnailPlayButton() {

		if (this.OnClickedThumbNailPlayButton != null) {

			this.OnClickedThumbNailPlayButton(this.AnotherMasterData);
		}
	}

	public void OnPressedChapterButton() {

		if (this.OnClickedChapterButton != null ) {

			this.OnClickedChapterButton();
		}
	}
	#endregion

	#region Public Method
	/// <summary>
	/// Show.
	/// </summary>
	public void Show() {

		this.Contents.SetActive(true);
	}

	/// <summary>
	/// Hide.
	/// </summary>
	public void Hide() {

		this.Contents.SetActive(false);
	}

	/// <summary>
	/// Show the informatino of the another story.
	/// </summary>
	public void ShowAnotherStoryInfo() {
		
		this.StoryBackgroundTexture.gameObject.SetActive(true);
		this.StoryLabel.gameObject.SetActive(true);
		this.ThumbnailGameobject.SetActive(true);
	}

	/// <summary>
	/// Hide the information of the another story.
	/// </summary>
	public void HideAnotherStoryInfo() {

		this.StoryBackgroundTexture.gameObject.SetActive(false);
		this.StoryLabel.gameObject.SetActive(false);
		this.ThumbnailGameobject.SetActive(false);
	}

	/// <summary>
	/// 新着マークを表示する。
	/// </summary>
	public void SetNewStatus() {
		
		this.NewMarkGameobject.SetActive(true);
	}

	/// <summary>
	/// 未読にする。
	/// </summary>
	public void SetUnReadStatus() {
	
		// The chained assignment gives the button's normal sprite and the drawn sprite the same
		// name, so hover or press changes on the button still return to the right image.
		this.StoryButton.normalSprite = this.SpriteOfStoryButton.spriteName = this.NEW_SPRITE;
		// Resizes the sprite to its native pixel size, since the three state sprites may differ in
		// size.
		this.SpriteOfStoryButton.MakePixelPerfect();
		this.StoryButton.enabled = true;
	}

	/// <summary>
	/// 既読にする。
	/// </summary>
	public void SetReadStatus() {

		this.StoryButton.normalSprite = this.SpriteOfStoryButton.spriteName = this.READ_SPRITE;
		this.SpriteOfStoryButton.MakePixelPerfect();
		this.StoryButton.enabled = true;
	}

	/// <summary>
	/// ロックする。
	/// </summary>
	public void SetLockStatus() {

		this.StoryButton.normalSprite = this.SpriteOfStoryButton.spriteName = this.LOCKED_SPRITE;
		this.SpriteOfStoryButton.MakePixelPerfect();
		// Disabling the UIButton component stops clicks, so a locked row never reaches
		// OnPressedStoryButton.
		this.StoryButton.enabled = false;
	}

	/// <summary>
	/// Initializes the image texture.
	/// </summary>
	public void InitializeImageTexture() {

		// Loads only when no texture is set yet and a file name is present; an empty or null
		// BackgroundFileName leaves the background untouched.
		if(StoryBackgroundTexture.mainTexture == null && !string.IsNullOrEmpty(this.BackgroundFileName) ) {
           
            // The "THUMB/" prefix is put in front of both file names before they go to the local
            // loader.
            string name = "THUMB/" + this.BackgroundFileName;
			StoryBackgroundTexture.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(name);
			StoryBackgroundTexture.MakePixelPerfect();        
			// Turns the background on as soon as it loads, even if HideAnotherStoryInfo hid it
			// earlier.
			StoryBackgroundTexture.gameObject.SetActive(true);

		}

		// Unlike the background, the thumbnail is not resized or activated here;
		// ShowAnotherStoryInfo controls whether it is visible.
		if(this.ThumbnailTextrure.mainTexture == null && !string.IsNullOrEmpty(this.ThumbnailFileName) ) {
			
            
            string name = "THUMB/" + this.ThumbnailFileName;
			this.ThumbnailTextrure.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(name);
		}
	}
	#endregion
}
