/*
 * Loads an options panel prefab under a parent and keeps its sliders and paired toggles in step
 * with the settings held in GM.GameInfo. On Start the slider values and each toggle pair are
 * filled from GameInfo, and the UI callbacks then write changes straight back into GameInfo. While
 * the BGM slider is dragged its volume is previewed through the sound manager in Default mode, and
 * on touch-up the sound manager is returned to Option mode. Closing saves the BGM and SE values,
 * tells the story to resume with IsPlay, raises evOptionMenuFinished, then leaves through the base
 * OnBack.
 */
using UnityEngine;
using System.Collections;

public class csStoryOptionMenu : csStoryMenuBase
{
	public delegate void OptionMenuFinished(csStoryOptionMenu menu);
	public event OptionMenuFinished evOptionMenuFinished;

	[SerializeField] UISlider[] _sliders;
	[SerializeField] public UIToggle[] vibeToggles;
	[SerializeField] public UIToggle[] pushToggles;
	[SerializeField] public UIToggle[] ticketToggles;
	[SerializeField] public UIToggle[] autoToggles;
	[SerializeField] public UIToggle[] skipToggles;

	bool _didFormat = false;
	bool _calledUpdateFirstTime = false;
	bool _isNoStoryScene = false;
	
	UIToggle _currentToggle;

	#region Main Loop

	/// <summary>
	/// Loads the story-scene settings prefab under parent and scales it to 0.01 on x and y. The
	/// prefab root must carry csStoryOptionMenu, since that component is what gets returned.
	/// </summary>
	public static csStoryOptionMenu createSettingInStory(GameObject parent)
	{
		string path = "Project/Thief/Prefabs/Story/StorySetting";
		GameObject obj = csAssistFunc.LoadResObj(parent, path);
		obj.transform.localScale = new Vector3(0.01f, 0.01f ,1.0f);

		csStoryOptionMenu menu = obj.GetComponent<csStoryOptionMenu>();

		return menu;
	}

	/// <summary>
	/// Same steps as createSettingInStory, but loads the common options prefab.
	/// </summary>
	public static csStoryOptionMenu createSettingInOption(GameObject parent)
	{
		string path = "Project/Thief/Prefabs/Common/OptionSetting";
		GameObject obj = csAssistFunc.LoadResObj(parent, path);
		obj.transform.localScale = new Vector3(0.01f, 0.01f ,1.0f);

		csStoryOptionMenu menu = obj.GetComponent<csStoryOptionMenu>();

		return menu;
	}

	/// <summary>
	/// base.Start runs first, then the GameInfo values are copied into the widgets.
	/// </summary>
	protected override void Start ()
	{
		base.Start();

		LoadSliders();
		LoadToggles();
	}

	void OnDestroy()
	{
		// Clearing the event drops subscriber references once the menu object is destroyed.
		evOptionMenuFinished = null;
	}

	#endregion

	public void InitNotStoryScene()
	{
		_isNoStoryScene = true;
	}

	void evOptionChangeMode(csSoundManager.BGMVolumeMode mode)
	{
		if(GM.SoundMgr != null)
		{
			GM.SoundMgr.changedVolume(mode);
		}
	}

	/// <summary>
	/// Returns false while the story reports a doubt effect, fade, popup or selection. With no
	/// story, touches are always allowed. csStoryOptionTouch closes the panel whenever this is
	/// false.
	/// </summary>
	public bool TouchEnabled()
	{
		if(_story != null)
		{
			if(_story.isDoubtEffectNow) return false;
			if(_story.isFadeNow) 		return false;
			if(_story.checkPopupShowing()) 		return false;
			if(_story.isSelectNow) 		return false;
		}

		return true;
	}

	static int posZ = -500;

	public void UpdatePosAmount( float amount )
	{
	}

	#region Control Sliders
	void LoadSliders()
	{
		// Index 0 is BGM and index 1 is SE. The length checks let a prefab carry fewer sliders.
		if( 0 < _sliders.Length )
			_sliders[0].value = GM.GameInfo.Bgm;
		if( 1 < _sliders.Length )
			_sliders[1].value = GM.GameInfo.Se;

		_sliderCommitBGM = true;
		_sliderCommitSE = true;
	}

	/// <summary>
	/// Persists the values already held in GameInfo, because the slider callbacks write there on
	/// every change. It also resets the commit flags so a later touch-up does not switch volume
	/// mode again.
	/// </summary>
	void SaveSliders()
	{
		float bgm = GM.GameInfo.Bgm;
		float se = GM.GameInfo.Se;
		GM.SaveSettingData(bgm, se);

		_sliderCommitBGM = true;
		_sliderCommitSE = true;

		sendEventSliderValueChanged();
	}
	
	/// <summary>
	/// Stays false from a slider change until the next evSliderTouchUp.
	/// </summary>
	bool _sliderCommitBGM = true;
	bool _sliderCommitSE = true;
	
	public void evSliderValueChanged()
	{
		evSliderValueBGMChanged();
	}

	/// <summary>
	/// UIProgressBar.current is the slider firing the callback, so this only works as an NGUI event
	/// handler. The volume is applied in Default mode for a live preview.
	/// </summary>
	public void evSliderValueBGMChanged()
	{
		_sliderCommitBGM = false;
		
		GM.GameInfo.Bgm = UIProgressBar.current.value;
		GM.SoundMgr.changedVolume( csSoundManager.BGMVolumeMode.Default );
	}

	public void evSliderValueSEChanged()
	{
		_sliderCommitSE = false;
		
		GM.GameInfo.Se = UIProgressBar.current.value;
	}

	/// <summary>
	/// After a BGM drag, this returns the sound manager to Option mode. SE needs only the flag
	/// reset, with no sound call.
	/// </summary>
	public void evSliderTouchUp()
	{
		if( _sliderCommitBGM == false )
		{
			_sliderCommitBGM = true;
			GM.SoundMgr.changedVolume( csSoundManager.BGMVolumeMode.Option );
		}
		
		if( _sliderCommitSE == false )
		{
			_sliderCommitSE = true;
		}
	}
	#endregion

	#region Control Toggles

	void LoadToggles()
	{
		// Each pair acts as on/off radio buttons: element 0 shows the setting and element 1 shows
		// its inverse. A missing first element skips the whole pair.
		if( 0 < vibeToggles.Length && vibeToggles[0] )
		{
			vibeToggles[0].value = GM.GameInfo.Vibe;
			vibeToggles[1].value = !GM.GameInfo.Vibe;
		}

		if( 0 < pushToggles.Length && pushToggles[0] )
		{
			pushToggles[0].value = GM.GameInfo.Push;
			pushToggles[1].value = !GM.GameInfo.Push;
		}

		if( 0 < ticketToggles.Length && ticketToggles[0] )
		{
			ticketToggles[0].value = GM.GameInfo.AutoUseTicket;
			ticketToggles[1].value = !GM.GameInfo.AutoUseTicket;
		}

		if( 0 < autoToggles.Length && autoToggles[0] )
		{
			autoToggles[0].value = GM.GameInfo.AutoPlay;
			autoToggles[1].value = !GM.GameInfo.AutoPlay;
		}

		if( 0 < skipToggles.Length && skipToggles[0] )
		{
			skipToggles[0].value = GM.GameInfo.SkipON;
			skipToggles[1].value = !GM.GameInfo.SkipON;
		}

		_didFormat = true;
	}

	void SaveToggles()
	{
		sendEventToggleValueChanged();
	}

	public void evToggleValueChanged()
	{
		Debug.Log("evToggleValueChanged");
	}
	
	IEnumerator CheckToggle()
	{
		_currentToggle = UIToggle.current;
		
		Debug.Log("CheckToggle: " + _currentToggle);
		
		yield return null;
	}
	#endregion
	
	#region Control Menus
	public void evRename()
	{
		Debug.Log("evRename");
		csRegistNamePopup.showPopup( "RegistName" , false);
	}
	
	public void evVibe()
	{
		GM.GameInfo.Vibe = UIToggle.current.value;
	}

	/// <summary>
	/// The first call after creation is ignored. Only later calls pass the toggle value to
	/// sendSetPushStatus.
	/// </summary>
	bool isFirstTimeSetPush = true;
	public void evPush()
	{
		if(isFirstTimeSetPush)
		{
			isFirstTimeSetPush = false;
			return;
		}

		sendSetPushStatus(UIToggle.current.value);
	}

	public void evTicket()
	{
		GM.GameInfo.AutoUseTicket = UIToggle.current.value;
	}

	public void evAuto()
	{
		GM.GameInfo.AutoPlay = UIToggle.current.value;
	}

	public void evSkip()
	{
		GM.GameInfo.SkipON = UIToggle.current.value;
	}
	
	/// <summary>
	/// Saves the slider values, tells the story to resume play, notifies listeners, then calls the
	/// base OnBack.
	/// </summary>
	public void OnClose()
	{
		SaveSliders();
		
		if( _story != null )
			_story.evChangedOption(csStoryMenuBase.ToggleOption.IsPlay);

		if( evOptionMenuFinished != null )
			evOptionMenuFinished(this);
		
		base.OnBack();
	}

	#endregion
}
