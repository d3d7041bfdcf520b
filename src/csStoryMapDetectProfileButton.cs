/*
 * Shows one character button in the roster. getItem instantiates it, names it and stores the
 * character number, and marks character 13 selected and all others deselected. Start later fills
 * in the name and icon from the character data. Selection swaps the background sprite and switches
 * between the colour and monotone icons by alpha. OnProfileSelected raises the event only for a
 * button that is not already selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class csStoryMapDetectProfileButton : MonoBehaviour
{
	public delegate void ProfileButton(csStoryMapDetectProfileButton item);
	public event csStoryMapDetectProfileButton.ProfileButton evProfileButtonSelected;
	
	private const string kCHARTYPE_ACTOR = "_ACTOR_";
	private const string kCHARTYPE_SUB = "_SUB_";
	private const string kSPRITENAME_BG_BLUE = "btn_memo_blue";
	private const string kSPRITENAME_BG_RED = "btn_memo_red";
	private const string kTEXTURENAME_ICON = "btn_memo_";
	
	[SerializeField] private UIButton _button;
	[SerializeField] private UISprite _spriteBG;
	[SerializeField] private UITexture _textureIcon;
	[SerializeField] private UITexture _textureIconMonotone;
	[SerializeField] private UILabel _labelName;
	
	/// <summary>
	/// Stays -1 until getItem sets it, so Start depends on getItem having run first.
	/// </summary>
	private int _charNo = -1;
	public int CharNo { get { return _charNo; } }
	private bool _isSelected;
	public bool IsSelected { get { return _isSelected; } }
	
	public static csStoryMapDetectProfileButton getItem(GameObject parent,int charNo)
	{
		string KUIPREFAB = "Project/Thief/Prefabs/StoryMap/StoryMapDetectProfileButton";
		csStoryMapDetectProfileButton item = NGUITools.AddChild(parent,Resources.Load(KUIPREFAB) as GameObject).GetComponent<csStoryMapDetectProfileButton>();
		// Character 13 is the only actor; for example, charNo 5 names the object
		// "StoryMapDetectProfileButton_SUB_05".
		bool isActor = charNo == 13;
		string charTypeString = isActor ? kCHARTYPE_ACTOR : kCHARTYPE_SUB;
		item.gameObject.name = "StoryMapDetectProfileButton" + charTypeString + charNo.ToString("00");
		item._charNo = charNo;
		if (isActor) {
			item.ProfileSelected();
		} else {
			item.ProfileDeselected();
		}
		return item;
	}
	
	// Use this for initialization
	private void Start ()
	{
		csGameManager gm = C.GM();
		Dictionary<string, string> charDic = gm.StrMgr.CharInfo.getDic(_charNo.ToString());
		// With no entry for the character, the label and both icons keep their prefab contents.
		if (charDic != null) {
			_labelName.text = charDic["name"];
			string texPath = "THUMB/" + kTEXTURENAME_ICON + charDic["file_name"];
			Texture2D tex = ResourcesLoadFromLocal.loadTexFromDocZmgFile(texPath);
			// Both widgets get the same texture; selection decides which one is visible.
			_textureIcon.mainTexture = tex;
			_textureIconMonotone.mainTexture = tex;
		}
	}
	
	private void OnDestroy()
	{
		evProfileButtonSelected = null;
	}
	
	public void ProfileSelected()
	{
		_button.normalSprite = kSPRITENAME_BG_RED;
		_spriteBG.spriteName = kSPRITENAME_BG_RED;
		_textureIcon.alpha = 1;
		_textureIconMonotone.alpha = 0;
		_isSelected = true;
		// A selected button is disabled so it cannot be tapped again; OnProfileSelected checks
		// _isSelected as well.
		_button.enabled = false;
	}
	
	public void ProfileDeselected()
	{
		_button.normalSprite = kSPRITENAME_BG_BLUE;
		_spriteBG.spriteName = kSPRITENAME_BG_BLUE;
		_textureIcon.alpha = 0;
		_textureIconMonotone.alpha = 1;
		_isSelected = false;
		_button.enabled = true;
	}
	
	public void OnProfileSelected()
	{
		if (!_isSelected && evProfileButtonSelected != null) {
			evProfileButtonSelected(this);
		}
	}
}
