/*
 * Draws one stage point on the money story map, with a coloured icon that shows its progress, and
 * reports taps to subscribers. getItem loads the prefab and stores the data, which Start then uses
 * to fill in the labels and icon.
 */
using UnityEngine;

/// <summary>
/// 	
/// 	StoryMapMoney
/// 	ステージを表すクラス
/// </summary>
public class csStoryMapMoneyStageItem : csStoryMapMoneyItemBase
{
	private const string kSPRITENAME_YELLOW = "img_map_circle_yellow";

	private const string kSPRITENAME_ORANGE = "img_map_circle_orange";

	private const string kSPRITENAME_GRAY = "img_map_circle_gray";

	private const string kSPRITENAME_RED = "img_map_circle_red";

	[SerializeField]
	private UILabel _labelStage;

	[SerializeField]
	private UISprite _spriteIcon;


	private MoneyStageData _currentData;

	public delegate void StageItemSelect(csStoryMapMoneyStageItem item);

	public event StageItemSelect evStageItemSelect;


	public MoneyStageData CurrentData { get { return _currentData; } }


	public static csStoryMapMoneyStageItem getItem(GameObject parent, MoneyStageData data)
	{
		csStoryMapMoneyStageItem item = csAssistFunc.LoadTargetProjectPrefab<csStoryMapMoneyStageItem>(parent, "StoryMap", "StoryMapMoneyStageItem");

		item.Init(data);
		return item;
	}

	// Use this for initialization
	void Start()
	{
		_labelTitle.text = _currentData.Title;

		// The "@s" placeholder is replaced with the stage number.
		_labelStage.text = csGameManager.GetString("SM000003").Replace("@s", _currentData.StageIdNum.ToString());

		_spriteFocus.gameObject.SetActive(_currentData.IsFocus);

		// Order matters: an uncleared stage is grey even when it ends a route or is a branch
		// point, and a cleared end stage is red before the branch check.
		if (_currentData.IsClear == false)
		{
			_spriteIcon.spriteName = kSPRITENAME_GRAY;
		}
		else if(_currentData.IsStageEnd == true)
		{
			_spriteIcon.spriteName = kSPRITENAME_RED;
		}
		else if (_currentData.IsBranchPoint == true)
		{
			_spriteIcon.spriteName = kSPRITENAME_ORANGE;
		}
		else
		{
			_spriteIcon.spriteName = kSPRITENAME_YELLOW;
		}

	}

	void OnDestroy()
	{
		// Drops all subscribers so they are not kept by a destroyed item.
		evStageItemSelect = null;
	}


	private void Init(MoneyStageData data)
	{
		_currentData = data;
	}

	public void OnItemSelect()
	{
		if (evStageItemSelect != null)
		{
			evStageItemSelect(this);
		}
	}
}
