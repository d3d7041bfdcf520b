/*
 * Option popup variant that puts its rows into fixed slots from the prefab instead of a grid. Two
 * factories load different prefab layouts and then run the same setup. Init first runs the base
 * setup with no flags, so only the depth and title are set, and then builds a row for each
 * assigned slot. Each row is parented to its slot at the slot's origin and its label is shifted;
 * sliders also move their right-hand part.
 */
using UnityEngine;

public class csThiefOptionPopup : csMutableOptionPopup {
	
	/// <summary>
	/// Every slot is optional; a null slot simply gets no row.
	/// </summary>
	[SerializeField] private GameObject _objRegistname;
	[SerializeField] private GameObject _objAutoUseTicket;
	[SerializeField] private GameObject _objAutoPlay;
	[SerializeField] private GameObject _objVibe;
	[SerializeField] private GameObject _objBGM;
	[SerializeField] private GameObject _objSE;

	public static csMutableOptionPopup GetPopupWithTitle( string title) {

		csThiefOptionPopup popup = null;
		
		// Returns null if loading fails or the prefab lacks this component.
		GameObject popupObj = csAssistFunc.LoadTargetProjectPrefab( C.MAINROOT(), "Common/Option", "ThiefOptionPopup2" );
		if( null != popupObj ) {
			popup = popupObj.GetComponent<csThiefOptionPopup>();
			if( null != popup  ) {
				popup.Init( title );
				popup.transform.localScale = new Vector3( 0.01f, 0.01f, 1f );
			}
		}

		return popup;
	}
	
	public static csMutableOptionPopup GetPopup3WithTitle( string title) {
		
		csThiefOptionPopup popup = null;
		
		// Same steps as the factory above, with the other prefab layout.
		GameObject popupObj = csAssistFunc.LoadTargetProjectPrefab( C.MAINROOT(), "Common/Option", "ThiefOptionPopup3" );
		if( null != popupObj ) {
			popup = popupObj.GetComponent<csThiefOptionPopup>();
			if( null != popup  ) {
				popup.Init( title );
				popup.transform.localScale = new Vector3( 0.01f, 0.01f, 1f );
			}
		}
		
		return popup;
	}

	private void Init( string title )
	{
		// With zero flags the base adds no grid rows and its zero-row guard skips cell sizing;
		// depth and title are still set.
		Init( title, 0 );

		// The callbacks capture this game info and write each change straight into it, as the base
		// rows do.
		csGameInfo gameInfo = GM.GameInfo;

		if ( null != _objRegistname ) {
			csMutableOptionButton menu = csMutableOptionButton.GetOptionButton( csGameManager.GetString("CM000040"), delegate() {
			   	csRegistNamePopup.showPopup( "RegistName", false );
			});
			menu.name = "MutableOption08RegistNameButton";
			// Parenting to the slot and zeroing the local position puts the row on the slot's
			// origin.
			menu.transform.parent = _objRegistname.transform;
			menu.transform.localPosition = Vector3.zero;
		}

		if ( null != _objAutoPlay ) {
			csMutableOptionSwitch menu = csMutableOptionSwitch.GetOptionSwitch( csGameManager.GetString("CM000050"), gameInfo.AutoPlay, delegate(bool isActive) {
				gameInfo.AutoPlay = isActive;
			});
			menu.name = "MutableOption04AutoPlaySwitch";
			menu.transform.parent = _objAutoPlay.transform;
			menu.transform.localPosition = Vector3.zero;
			// Switch labels sit 155 units left of the row origin; slider labels use 218 further
			// down.
			menu.LabelTitle.transform.localPosition = new Vector3( -155f, 0f, 0f );
		}
		
		if ( null != _objAutoUseTicket ) {
			csMutableOptionSwitch menu = csMutableOptionSwitch.GetOptionSwitch( csGameManager.GetString("CM000045"), gameInfo.AutoUseTicket, delegate(bool isActive) {
				gameInfo.AutoUseTicket = isActive;
			});
			menu.name = "MutableOption04AutoPlaySwitch";
			menu.transform.parent = _objAutoUseTicket.transform;
			menu.transform.localPosition = Vector3.zero;
			menu.LabelTitle.transform.localPosition = new Vector3( -155f, 0f, 0f );
		}

		if ( null != _objVibe ) {
			csMutableOptionSwitch menu = csMutableOptionSwitch.GetOptionSwitch( csGameManager.GetString("CM000043"), gameInfo.Vibe, delegate(bool isActive) {
				gameInfo.Vibe = isActive;
			});
			menu.name = "MutableOption05VibeSwitch";
			menu.transform.parent = _objVibe.transform;
			menu.transform.localPosition = Vector3.zero;
			menu.LabelTitle.transform.localPosition = new Vector3( -155f, 0f, 0f );
		}
		
		if ( null != _objBGM ) {
			csMutableOptionSlider menu = csMutableOptionSlider.GetOptionSlider( csGameManager.GetString("CM000041") , gameInfo.Bgm, delegate(float val){
				gameInfo.Bgm = val;
			});
			menu.name = "MutableOption01BGMSlider";
			menu.transform.parent = _objBGM.transform;
			menu.transform.localPosition = Vector3.zero;
			menu.LabelTitle.transform.localPosition = new Vector3( -218f, 0f, 0f );
			// Moves the slider's right-hand part to local x 30 through the helper, after its label
			// has been shifted left.
			csAssistFunc.LocalTransformSetX( menu.ObjRight.transform, 30f );
		}
		
		if ( null != _objSE ) {
			csMutableOptionSlider menu = csMutableOptionSlider.GetOptionSlider( csGameManager.GetString("CM000042") , gameInfo.Se, delegate(float val){
				gameInfo.Se = val;
			});
			menu.name = "MutableOption02SESlider";
			menu.transform.parent = _objSE.transform;
			menu.transform.localPosition = Vector3.zero;
			menu.LabelTitle.transform.localPosition = new Vector3( -218f, 0f, 0f );
			csAssistFunc.LocalTransformSetX( menu.ObjRight.transform, 30f );
		}
	}
}
