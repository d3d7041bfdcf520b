/*
 * Shows the character file roster. showProfile instantiates the prefab under the main root, places
 * it above the foreground, layers the scroll view and shadow panels above it, and calls Init to
 * build the file list. Start runs later in Unity's lifecycle, after Init. It creates a button for
 * each character and shows character 13 first. Selecting a character fills the fixed item slots
 * with that character's files, sorted, and loads a portrait cached by texture path.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary name="csStoryMapDetectProfile">
///  探偵事務所撤退の回答者名簿
/// </summary>
public class csStoryMapDetectProfile : csFullSCComponentBase
{
	/// <summary>
	/// Prefix for the large portrait texture; the character's file name is appended to it.
	/// </summary>
	private const string kTEXTURENAME_CHAR = "img_memo_";
	
	[SerializeField] private csStoryHPLabelCount _labelHPCount;
	
	[SerializeField] private UIPanel _panel;
	[SerializeField] private UIPanel _panelShadow;
	[SerializeField] private UIScrollView _scrollView;
	[SerializeField] private UIGrid _grid;
	[SerializeField] private UITexture _textureChar;
	[SerializeField] private csStoryTranslate _translateChar;
	/// <summary>
	/// Fixed slot count; a character with more files than slots shows only the first slots' worth
	/// after sorting.
	/// </summary>
	[SerializeField] private csStoryMapDetectProfileItem[] _profileItems;
	
	private List<csCharFileInfo> _charFileInfoList;
	
	private List<string> _goodStageIdList;
	
	/// <summary>
	/// Only textures that load are cached, so a missing portrait is requested again on each
	/// selection.
	/// </summary>
	private Dictionary<string, Texture2D> _textureCharDictionary = new Dictionary<string, Texture2D>();
	
	public static csStoryMapDetectProfile showProfile(List<string> goodStageIdList)
	{
		GameObject goProfile = getItem();
		
		if (goProfile != null)
		{
			csStoryMapDetectProfile profile = goProfile.GetComponent<csStoryMapDetectProfile>();
			// Depth order is base panel, then scroll view one above it, then shadow one above
			// that, so the shadow draws over the list.
			profile._scrollView.panel.depth = profile._panel.depth + 1;
			profile._panelShadow.depth = profile._scrollView.panel.depth + 1;
			profile.Init(goodStageIdList);
		}
		return goProfile.GetComponent<csStoryMapDetectProfile>();
	}
	
	private static GameObject getItem()
	{
		string KUIPREFAB = "Project/Thief/Prefabs/StoryMap/StoryMapDetectProfile";
		GameObject goProfile = NGUITools.AddChild(C.MAINROOT(),Resources.Load(KUIPREFAB) as GameObject);
		
		UIPanel panel = goProfile.GetComponent<UIPanel>();
		// One above the current foreground depth puts the roster on top of what is already shown.
		panel.depth = csAssistFunc.getForegroundDepth() + 1;
		
		return goProfile;
	}
	
	private void Start()
	{
		csMoveSceneAnimation.FadeInAlpha(null);
		
		// キャラ別で回収したキャラファイルの一覧を作る
		foreach(string k in GM.StrMgr.CharInfo.Dic.Keys){
			// Keys are parsed as numbers. The loop stops at the first key of 100 or more, so only
			// keys enumerated before that one get buttons.
			int charNo = csAssistFunc.ToInt(k);
			if (charNo < 100) {
				Dictionary<string, string> dic = GM.StrMgr.CharInfo.getDic(k);
				csStoryMapDetectProfileButton item = csStoryMapDetectProfileButton.getItem(_grid.gameObject, charNo);
				// Tapping a button deselects every other button in the grid, selects the tapped
				// one, and refreshes the slots and portrait.
				item.evProfileButtonSelected += (csStoryMapDetectProfileButton selectedButton) => {
					foreach (csStoryMapDetectProfileButton buttonItem in _grid.GetComponentsInChildren<csStoryMapDetectProfileButton>()) {
						if (buttonItem != selectedButton) {
							buttonItem.ProfileDeselected();
						}
					}
					selectedButton.ProfileSelected();
					evSelectedProfile(selectedButton.CharNo);
				};
				// Character 13 starts selected (getItem marks it too), so its files show as soon
				// as the roster opens.
				if (charNo == 13) {
					evSelectedProfile(charNo);
				}
			}else{
				break;
			}
			
		}
		
		// Reposition runs after all buttons are added so the grid lays them out once; then the
		// scroll resets to the start.
		_grid.Reposition();
		_scrollView.ResetPosition();
	}
	
	public void Init(List<string> goodStageIdList)
	{
		_goodStageIdList = goodStageIdList;
		// Init runs from showProfile before Start, so this list exists by the time Start selects
		// character 13.
		_charFileInfoList = GM.StrMgr.CharFileInfo.CharFileInfoList(_goodStageIdList);
	}
	
	private void evSelectedProfile(int charNo)
	{
		// Sorted ascending by Sort; for example, values 3, 1, 2 fill the slots in the order 1, 2,
		// 3.
		List<csCharFileInfo> tmpCharFileInfoList = _charFileInfoList.FindAll(x => x.CharNo == charNo);
		tmpCharFileInfoList.Sort(
			delegate (csCharFileInfo a, csCharFileInfo b) {
				return a.Sort - b.Sort;
			}
		);
		
		for (int i = 0; i < _profileItems.Length; i++) {
			csStoryMapDetectProfileItem profileItem = _profileItems[i];
			// Slots past the file count get null, which the item shows as locked.
			csCharFileInfo charFileInfo = ((i < tmpCharFileInfoList.Count) ? tmpCharFileInfoList[i] : null);
			profileItem.UpdateView(charFileInfo);
		}
		
		string charFileName = GM.StrMgr.CharInfo.getFileName(charNo.ToString());
		string texPath = "THUMB/" + kTEXTURENAME_CHAR + charFileName;
		Texture2D tex = null;
		if (_textureCharDictionary.ContainsKey(texPath)) {
			tex = _textureCharDictionary[texPath];
		} else {
			// Loaded only on a cache miss; for example, selecting the same character twice reads
			// the file once.
			tex = ResourcesLoadFromLocal.loadTexFromDocZmgFile(texPath);
			if (tex != null) {
				_textureCharDictionary.Add(texPath, tex);
			}
		}
		_textureChar.mainTexture = tex;
		// Replays the portrait's translate animation for each newly selected character.
		_translateChar.Replay();
	}
	
	public void OnHeaderRepairHp()
	{
		// The first callback restarts the HP countdown from the next recovery time; the second
		// moves to the shop scene with STORY_MAP in the swap data.
		GameHandlerMoney.repairHp(true, delegate() {
				// 回答キーを回復
				_labelHPCount.setTargetTime(GM.GameInfo.StatusInfo.NextHPRecoveryDateTime);
				_labelHPCount.resetLabelStats();
			}, delegate() {
				// 回答キーがもらえるコインショップへ移動
				csStoryMapMoneySwapData sceneSwap = new csStoryMapMoneySwapData(csGameManager.SceneState.STORY_MAP, 0, 5);
				GM.MoveScene(csGameManager.SceneState.SHOP, sceneSwap);
			}
		);
	}
	
	public void OnClose()
	{
		// OnBack runs while the screen is faded out; the screen then fades back in and the
		// animation object is removed if one was passed.
		csMoveSceneAnimation.FadeOutAlpha((csMoveSceneAnimation anim) => {
			OnBack();
			csMoveSceneAnimation.FadeInAlpha(null);
			if (anim != null) {
				anim.Remove();
			}
		});
	}
}
