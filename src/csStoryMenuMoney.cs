using UnityEngine;

/// <summary>
/// 스토리 메뉴를 오픈
/// </summary>
public class csStoryMenuMoney : MonoBehaviour 
{
	[SerializeField]
	private Animation _aniOpen = null;
	
	[SerializeField]
	private UIPanel _panel = null;

	/// <summary>
	/// 메뉴 오픈 여부
	/// </summary>
	protected bool _isOpen = false;

	/// <summary>
	/// 스토리 포인터 지정
	/// </summary>
	public csStory _story;

	//UI 오픈 되어있는지 여부
	public virtual bool IsOpen { get { return _isOpen; } }

	/// <summary>
	/// 히스토리
	/// </summary>
	public delegate void OptionBtnHistory ();
	public event OptionBtnHistory evOptionHistory = null;
	
	/// <summary>
	/// 돌아가기
	/// </summary>
	public delegate void OptionBtnAbort ();
	public event OptionBtnAbort evOptionAbort = null;

	/// <summary>
	/// 메뉴 오픈/닫기 애니메이션 진행 여부
	/// </summary>
	private bool _isAniOpenNow = false;
	private bool _isAniCloseNow = false;

	/// <summary>
	/// 큰 백그라운드
	/// </summary>
	[SerializeField]
	private GameObject _objBtnBigClose = null;

	/// <summary>
	/// 메뉴 오픈 애니메이션 시작 초기에 불리는 부분
	/// </summary>
	public void evAniOpenStart ()
	{
		// Playing the clip backwards from the end reaches this start event last, so here a close
		// finishes and the menu becomes closed.
		if (true == _isAniCloseNow)
		{
			_isAniCloseNow = false;
			_isOpen = false;
		}
	}
	
	/// <summary>
	/// 메뉴 오픈 애니메이션 플레이 끝난 후 불리는 부분
	/// </summary>
	public void evAniOpenFinish ()
	{
		// Only an open run clears the flag and shows the big background; a reversed close never
		// sets _isAniOpenNow.
		if (true == _isAniOpenNow)
		{
			_isAniOpenNow = false;

			// 큰 백그라운드 활성화
			if (null != _objBtnBigClose)
			{
				_objBtnBigClose.SetActive(true);
			}
		}
	}

	///////////////////////////////////////////////////////////////////
	// 각 동작별 이벤트 콜

	// 히스토리 이벤트
	protected void sendEventBtnHistory ()
	{
		if (null != _story)
		{
			_story.evOptionHistory();
		}
		
		if (null != evOptionHistory)
		{
			evOptionHistory();
		}
	}

	// 돌아가기 이벤트
	protected void sendEventBtnAbort ()
	{
		if (null != _story)
		{
			_story.evOptionAbort();
		}
		else if (null != evOptionAbort)
		{
			evOptionAbort();
		}
	}

	// 상점 이벤트
	protected void sendEventBtnShop ()
	{
		if (null != _story)
		{
			_story.OnShop();
		}
	}

	// 도움말 이벤트
	protected void sendEventBtnHelp ()
	{
		if (null != _story)
		{
			_story.OnHelp();
		}
	}

	///////////////////////////////////////////////////////////////////
	// 각 동작별 이벤트

	/// <summary>
	/// 메뉴 여닫기
	/// </summary>
	public void OnOpenClose ()
	{
		// Taps are ignored while either animation runs, so the open/close state flags cannot get
		// out of step.
		if (true == _isAniOpenNow ||
			true == _isAniCloseNow)
		{
			return;
		}

		// 사이드스토리인지 체크
		string menuStr = "Menu";
		// Side stories use the SideMenu clip; every other story type uses Menu.
		if (_story != null && 
			_story.StorySceneType.Equals(StoryType.SIDESTORY))
		{
			menuStr = "SideMenu";
		}

		if (true == IsOpen)
		{
			// Close
			_aniOpen.animation[menuStr].speed = -1.0f;
			// Closing plays the open clip in reverse from its end; _isOpen stays true until
			// evAniOpenStart fires.
			_aniOpen.animation[menuStr].time = _aniOpen.animation[menuStr].length;
			_aniOpen.Play(menuStr);
			_isAniCloseNow = true;

			// 큰 백그라운드 비활성화
			if (null != _objBtnBigClose)
			{
				_objBtnBigClose.SetActive(false);
			}
		}
		else
		{
			// _story is checked for null here, like the menuStr check above.
			if (null != _story && !_story.checkUpdateActionEnable())
				return;  // 연출컷 넘어갈때는 동작하지 못하도록 한다....

			// Open
			_isOpen = true;
			_aniOpen.animation[menuStr].speed = 1.0f;
			_aniOpen.animation[menuStr].time = 0.0f;
			_aniOpen.Play(menuStr);
			_isAniOpenNow = true;

		}
	}

	/// <summary>
	/// 도움말
	/// </summary>
	public void OnHelp ()
	{
		if (false == _isOpen)
		{
			// Menu actions run only while the menu is open or closing, since _isOpen turns false
			// only when the close animation ends.
			return;
		}
		sendEventBtnHelp();
	}

	/// <summary>
	/// 이전으로 돌아가기 지도 아이콘
	/// </summary>
	public void OnMap ()
	{
		if (false == _isOpen)
		{
			return;
		}

		// 첫장면이면 안돌아가게 막기
		csGameManager gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		// 처음 접속 사람은 오픈안함
		if (null != gm && true == gm.GameInfo.UserInfo.IsFirstTimePlay)
		{
			// First-time players only get an OK notice and cannot leave; both other branches ask
			// first and only abort on YES.
			csPopup.showPopupOK("key",
			                    csGameManager.GetString("ST000063"),
			                    csGameManager.GetString("ST000064"),
			                    (key)=>{}, (KeyCode)=>{}, null);
		}
		else if (null != _story &&
		         _story.StorySceneType.Equals(StoryType.SIDESTORY))
		{
			csPopup.showPopupYESNO("key",
			                       csGameManager.GetString("ST000067"),
			                       csGameManager.GetString("ST000066"),
			                       (key)=>{ sendEventBtnAbort(); },
			                       (KeyCode)=>{}, null, null);
		}
		else
		{
			csPopup.showPopupYESNO("key",
			                       csGameManager.GetString("ST000063"),
			                       csGameManager.GetString("ST000065"),
			                       (key)=>{ sendEventBtnAbort(); },
			                       (KeyCode)=>{}, null, null);
		}
	}

	/// <summary>
	/// 옵션창
	/// </summary>
	public void OnSetting ()
	{
		// 열려있지 않으면 닫히지도 않고 떠있던 팝업이 사라짐.
		if (false == _isOpen)
		{
			return;
		}
		string name = csGameManager.GetString("OP000001");
		csMutableOptionPopup popup = csThiefOptionPopup.GetPopup3WithTitle(name);
		// When the options popup finishes, OnOpenClose toggles the menu, which normally closes it
		// again.
		popup.evOptionMenuFinished += (csMutableOptionPopup menu) => { OnOpenClose(); };
	}

	/// <summary>
	/// 캐릭터 정보 창
	/// </summary>
	public void OnCharInfo ()
	{
		// 열려있지 않으면 닫히지도 않고 떠있던 팝업이 사라짐.
		if (false == _isOpen)
		{
			return;
		}
		// The info page is made once the fade-out finishes; closing it toggles the menu.
		csMoveSceneAnimation.FadeOutAlpha(anim =>
		{
			csInformationPage info = csInformationPage.createInstanceFromPrefab(null);
			info.evInformationPage += ((csInformationPage page) => { OnOpenClose(); });
			anim.Remove();
		});
	}

	/// <summary>
	/// 스토리 히스토리 창보여주기
	/// </summary>
	public void OnHistory ()
	{
		// 열려있지 않으면 닫히지도 않고 떠있던 팝업이 사라짐.
		// Without a story there is no log to show.
		if (false == _isOpen || null == _story)
		{
			return;
		}

		// Only character names are coloured in the log opened from this menu.
		csStoryHistory2Popup popup = csStoryHistory2Popup.showPopup(_story.Row, _story.ListStoryData, _story.ListSelectData, _story.SaveMgr, csStoryHistoryPopup.ColorTypes.Name);
		popup.evPopupClose += () => { OnOpenClose(); };
	}

	/// <summary>
	/// 상점창
	/// </summary>
	public void OnShop ()
	{
		// 열려있지 않으면 닫히지도 않고 떠있던 팝업이 사라짐.
		if (false == _isOpen)
		{
			return;
		}

		sendEventBtnShop();
	}

	/// <summary>
	/// 사운드창
	/// </summary>
	public void OnSound ()
	{
		// 열려있지 않으면 닫히지도 않고 떠있던 팝업이 사라짐.
		if (false == _isOpen)
		{
			return;
		}
		string name = csGameManager.GetString("OP000001");
		// This count is passed to GetPopupWithType as given; its meaning lies in
		// csMutableOptionPopup.
		int count = 3;
		csMutableOptionPopup popup = csMutableOptionPopup.GetPopupWithType(name, count);
		popup.evOptionMenuFinished += (csMutableOptionPopup menu) => { OnOpenClose(); };
	}
}
