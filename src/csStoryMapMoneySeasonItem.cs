/*
 * Builds one season entry on the money story map and draws it as locked, unlocked or focused.
 * getItem loads the prefab, places it and stores the focus ids, then passes the data to Init. For
 * the focused season, Init goes on to build a field generator that draws the season's route map.
 * ShowMap and CloseMap open and close that map and swap the background sprite to match.
 * OnItemSelect reports a tap to any subscriber, but not while the map is animating.
 */
using UnityEngine;


/// <summary>
/// StoryMapMoney
/// シーズンを表すクラス
/// </summary>
public class csStoryMapMoneySeasonItem : csStoryMapMoneyItemBase
{
	private const string kSPRITENAME_SELECTEDBG = "img_map_ruto_on";

	private const string kSPRITENAME_UNLOCKBG = "img_map_ruto_off";

	private const string kSPRITENAME_LOCKBG = "img_map_ruto_gray";

	private const string kSPRITENAME_TITLE = "txt_maptitle";

	/// <summary>
	/// Suffix added to the numbered title sprite name to get the greyed-out variant used for locked
	/// seasons.
	/// </summary>
	private const string kSPRITENAME_TITLEGRAY = "_gray";
	[SerializeField]
	private UISprite _spriteBG;
	[SerializeField]
	private UISprite _spriteTitle;


	//===================================================================================================================

	private csStoryMapMoneyFieldGenerator _parent;

	/// <summary>
	/// Null until GenerateSeason runs, and it is created only once; ShowMap, CloseMap and the
	/// animation check in OnItemSelect are skipped while it is null.
	/// </summary>
	private csStoryMapMoneyFieldGenerator _seasonGenerators;

	private MoneySeasonData _currentData;
	/// <summary>
	/// The three focus ids start at -1 until SetFocus copies in the caller's values.
	/// </summary>
	private int _focusSeasonIdNum = -1;
	private int _focusRouteIdNum = -1;
	private int _focusStageIdNum = -1;

	public delegate void SeasonItemSelect(csStoryMapMoneySeasonItem item);

	public event SeasonItemSelect evSeasonItemSelect;

	private static Color kCOLOR_LABEL_UNLOCK = Color.black;

	private static Color kCOLOR_LABEL_LOCK = Color.gray;

	public csStoryMapMoneyFieldGenerator Parent { get { return _parent; } set { _parent = value; } }

	public csStoryMapMoneyFieldGenerator SeasonGenerators { get { return _seasonGenerators; } }

	public int FocusSeasonIdNum { get { return _focusSeasonIdNum; } }

	public int FocusRouteIdNum { get { return _focusRouteIdNum; } }

	public int FocusStageIdNum { get { return _focusStageIdNum; } }

	public MoneySeasonData CurrentData { get { return _currentData; } }

	public static csStoryMapMoneySeasonItem getItem(GameObject parent, csStoryMapMoneyFieldGenerator field, Vector3 pos, MoneySeasonData data, int focusSeasonIdNum, int focusRouteIdNum, int focusStageIdNum)
	{

		csStoryMapMoneySeasonItem item = csAssistFunc.LoadTargetProjectPrefab<csStoryMapMoneySeasonItem>(parent, "StoryMap", "StoryMapMoneySeasonItem");

		// Moves the item right by 40% of its own width; for a width of 300, x grows by 120.
		pos.x += item.Widget.width * 0.4f;
		item.transform.localPosition = pos;

		// フォーカスを設定
		item.SetFocus(focusSeasonIdNum, focusRouteIdNum, focusStageIdNum);

		item.Init(field, data);

		return item;
	}

	void Start()
	{
		// The season number is padded to two digits, so season 3 gives "txt_maptitle03", and a
		// locked season uses "txt_maptitle03_gray".
		string titleSpriteName = kSPRITENAME_TITLE + _currentData.SceSeasonNum.ToString("00");

		_labelTitle.text = _currentData.SeasonTitle;

		if (_currentData.IsLock == true)
		{
			if (_objLock != null)
			{
				_objLock.GetComponent<UIWidget>().alpha = 1.0f;
			}

			_labelTitle.color = kCOLOR_LABEL_LOCK;

			_spriteTitle.spriteName = titleSpriteName + kSPRITENAME_TITLEGRAY;
			_spriteTitle.MakePixelPerfect();

			_spriteBG.spriteName = kSPRITENAME_LOCKBG;
			_spriteBG.MakePixelPerfect();

			// Locked seasons never show the new badge, whatever IsNew holds.
			_spriteNew.alpha = 0.0f;
		}
		else
		{
			if (_objLock != null)
			{
				_objLock.GetComponent<UIWidget>().alpha = 0.0f;
			}

			_labelTitle.color = kCOLOR_LABEL_UNLOCK;

			_spriteTitle.spriteName = titleSpriteName;
			_spriteTitle.MakePixelPerfect();

			// Among unlocked seasons, only the focused one starts with the selected background.
			_spriteBG.spriteName = (_currentData.IsFocus ? kSPRITENAME_SELECTEDBG : kSPRITENAME_UNLOCKBG);
			_spriteBG.MakePixelPerfect();

			_spriteNew.alpha = (_currentData.IsNew == true ? 1.0f : 0.0f);
		}
	}

	void OnDestroy()
	{
		// Drops all subscribers so they are not kept by a destroyed item.
		evSeasonItemSelect = null;
	}

	private void Init(csStoryMapMoneyFieldGenerator field, MoneySeasonData data)
	{
		_parent = field;
		_currentData = data;

		// Only the focused season builds its map at once; other items have none until
		// GenerateSeason is called.
		if (_currentData.IsFocus == true)
		{
			GenerateSeason();
		}
	}

	public void SetFocus(int seasonIdNum, int routeIdNum, int stageIdNum)
	{
		_focusSeasonIdNum = seasonIdNum;
		_focusRouteIdNum = routeIdNum;
		_focusStageIdNum = stageIdNum;
	}

	public void GenerateSeason()
	{
		if (_seasonGenerators == null)
		{
			_seasonGenerators = csStoryMapMoneyFieldGenerator.GetGenerator(this.gameObject);
			// The new generator takes the parent's page and season list, and its season and stage
			// events go straight to the page's handlers.
			_seasonGenerators.MapPage = _parent.MapPage;
			_seasonGenerators.SeasonDataList = _parent.SeasonDataList;

			_seasonGenerators.evSeasonItemSelect += _seasonGenerators.MapPage.evSeasonItemSelect;
			_seasonGenerators.evStageItemSelect += _seasonGenerators.MapPage.evStageItemSelect;

			var seasonMapTran = _seasonGenerators.gameObject.transform;
			// X is 40% of the item width; y is the item's local y negated, so an item at y = -200
			// puts the generator at y = 200.
			csAssistFunc.LocalTransformSetXAndY(seasonMapTran, _widget.width * 0.4f, -this.gameObject.transform.localPosition.y);

			// Season 3 loads "Episode3.zxt"; unlike the title sprite, the number is not padded.
			string fileName = "Episode" + _currentData.SceSeasonNum + ".zxt";

			_seasonGenerators.GenerateField(fileName, _currentData, _focusSeasonIdNum, _focusRouteIdNum, _focusStageIdNum);
		}
	}

	public void ShowMap()
	{
		if (_seasonGenerators != null)
		{
			_seasonGenerators.ShowField(true);

			_spriteBG.spriteName = kSPRITENAME_SELECTEDBG;
			_spriteBG.MakePixelPerfect();
		}
	}

	public void CloseMap()
	{
		if (_seasonGenerators != null)
		{
			_seasonGenerators.CloseField(true);

			_spriteBG.spriteName = kSPRITENAME_UNLOCKBG;
			_spriteBG.MakePixelPerfect();
		}
	}

	public void OnItemSelect()
	{
		// Taps are ignored while the season's map is still animating open or closed.
		if ((_seasonGenerators != null) && (_seasonGenerators.IsAnimating == true))
		{
			return;
		}

		if (evSeasonItemSelect != null)
		{
			evSeasonItemSelect(this);
		}
	}
}
