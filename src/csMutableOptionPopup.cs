/*
 * Builds an options popup from a prefab and fills its grid with slider, switch and button rows
 * chosen by bit flags. GetPopupWithType loads the prefab, then Init adds one row for each set
 * flag, and each row's callback writes the new value straight into the shared game info object.
 * Once the rows are in, the grid widget's height is shared evenly among them. OnClose saves the
 * sound settings, tells the story and any listener, then hands off to the base back handling.
 */
using UnityEngine;

// Stroy Add 為　因此基于改进的创建Option类
// 要求（1）每个选项数量不限制（2）选项种类不限制

public class csMutableOptionPopup : csStoryMenuBase {

	/// <summary>
	/// Raised from OnClose with this popup, before the base back handling runs.
	/// </summary>
	public delegate void OptionMenuFinished( csMutableOptionPopup menu );
	public event OptionMenuFinished evOptionMenuFinished;

	[SerializeField] private UIPanel _panel;
	[SerializeField] private UIGrid _grid;
	[SerializeField] private UIWidget _widgetGrid;
	[SerializeField] private UILabel _labelTitle;
	
	//---------------------------------------------------------
	public static csMutableOptionPopup GetPopupWithType( string title, int itemKind ) {

		csMutableOptionPopup menu = null;

		// Returns null if the prefab fails to load or lacks this component, so callers must check
		// the result.
		GameObject menuObj = csAssistFunc.LoadTargetProjectPrefab( C.MAINROOT(), "Common/Option", "MutableOptionPopup" );
		if( null != menuObj ) {
			menu = menuObj.GetComponent<csMutableOptionPopup>();
			if( null != menu  ) {
				menu.Init( title, itemKind );
				// Set right after Init: x and y shrink to 1% while z stays at 1.
				menu.transform.localScale = new Vector3( 0.01f, 0.01f, 1f );
			}
		}

		return menu;
	}


	//---------------------------------------------------------
	void OnDestroy ()
	{
		// Drops every subscriber so no handler is kept referenced past this popup's life.
		evOptionMenuFinished = null;
	}
	
	protected void Init( string title, int itemKind )
	{
		// One above the current foreground depth so the popup draws over it.
		_panel.depth = csAssistFunc.getForegroundDepth() + 1;

		_labelTitle.text = title;
		csGameInfo gameInfo = GM.GameInfo;

		// Each test checks one bit of itemKind; for example BGMSlider combined with VibeSwitch
		// adds exactly two rows, in this fixed order.
		if ( ( itemKind & (int)csMutableOptionButton.ItemKind.BGMSlider ) != 0 ) {
			csMutableOptionSlider slider = csMutableOptionSlider.GetOptionSlider( csGameManager.GetString("CM000041") , gameInfo.Bgm, delegate(float val){
				gameInfo.Bgm = val;
			});
			slider.name = "MutableOption01BGMSlider";
			_grid.AddChild( slider.transform );
		}
		
		if ( ( itemKind & (int)csMutableOptionButton.ItemKind.SESlider ) != 0 ) {
			csMutableOptionSlider slider = csMutableOptionSlider.GetOptionSlider( csGameManager.GetString("CM000042") , gameInfo.Se, delegate(float val){
				gameInfo.Se = val;
			});
			slider.name = "MutableOption02SESlider";
			_grid.AddChild( slider.transform );
		}
		
		if ( ( itemKind & (int)csMutableOptionButton.ItemKind.AutoUseTicketSwitch ) != 0 ) {
			csMutableOptionSwitch menu = csMutableOptionSwitch.GetOptionSwitch( csGameManager.GetString("CM000045"), gameInfo.AutoUseTicket, delegate(bool isActive) {
				gameInfo.AutoUseTicket = isActive;
			});
			menu.name = "MutableOption03AutoTicketSwitch";
			_grid.AddChild( menu.transform );
		}

		if ( ( itemKind & (int)csMutableOptionButton.ItemKind.AutoPlaySwitch ) != 0 ) {
			csMutableOptionSwitch menu = csMutableOptionSwitch.GetOptionSwitch( csGameManager.GetString("CM000050"), gameInfo.AutoPlay, delegate(bool isActive) {
				gameInfo.AutoPlay = isActive;
			});
			menu.name = "MutableOption04AutoPlaySwitch";
			_grid.AddChild( menu.transform );
		}
		
		if ( ( itemKind & (int)csMutableOptionButton.ItemKind.VibeSwitch ) != 0 ) {
			csMutableOptionSwitch menu = csMutableOptionSwitch.GetOptionSwitch( csGameManager.GetString("CM000043"), gameInfo.Vibe, delegate(bool isActive) {
				gameInfo.Vibe = isActive;
			});
			menu.name = "MutableOption05VibeSwitch";
			_grid.AddChild( menu.transform );
		}
		
		if ( ( itemKind & (int)csMutableOptionButton.ItemKind.PushSwitch ) != 0 ) {
			csMutableOptionSwitch menu = csMutableOptionSwitch.GetOptionSwitch( csGameManager.GetString("CM000044"), gameInfo.Push, delegate(bool isActive) {
				gameInfo.Push = isActive;
				// Besides storing the flag, the new push state is also passed to
				// sendSetPushStatus.
				sendSetPushStatus( isActive );
			});
			menu.name = "MutableOption06PushSwitch";
			_grid.AddChild( menu.transform );
		}

		if ( ( itemKind & (int)csMutableOptionButton.ItemKind.SkipSwitch ) != 0 ) {
			csMutableOptionSwitch menu = csMutableOptionSwitch.GetOptionSwitch( csGameManager.GetString("CM000052"), gameInfo.SkipON, delegate(bool isActive) {
				gameInfo.SkipON = isActive;
			});
			menu.name = "MutableOption07SkipSwitch";
			_grid.AddChild( menu.transform );
		}
		
		if ( ( itemKind & (int)csMutableOptionButton.ItemKind.RegistNameButton ) != 0 ) {
			csMutableOptionButton menu = csMutableOptionButton.GetOptionButton( csGameManager.GetString("CM000040"), delegate() {
                csRegistNamePopup.showPopup( "RegistName", false );
			});
			menu.name = "MutableOption08RegistNameButton";
			_grid.AddChild( menu.transform );
		}
		
		// With zero rows the division is skipped. Height and count are both integers, so a
		// 310-high widget with 4 rows gets a cellHeight of 77.
		if( 0 < _grid.GetChildList().size ) {
			_grid.cellHeight = _widgetGrid.height / _grid.GetChildList().size;
			_grid.Reposition();
		}

	}
	
	//---------------------------------------------------------
	public void OnClose()
	{
		// Only the BGM and SE volumes are passed here; the switch values were already written into
		// game info by their callbacks.
		GM.SaveSettingData( GM.GameInfo.Bgm, GM.GameInfo.Se );

		if ( null != _story ) {
			// Runs only when a story is attached, and reports the IsPlay toggle option to it.
			_story.evChangedOption( ToggleOption.IsPlay );
		}

		if ( null != evOptionMenuFinished ) {
			evOptionMenuFinished( this );
		}
			
		// The base back handling runs last, after the story and listeners have been told.
		base.OnBack();
	}
}
