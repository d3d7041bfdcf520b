using UnityEngine;

/// <summary>
/// 스토리 메뉴를 오픈
/// </summary>
public class csStoryMenuThief : csStoryMenuBase 
{
	[SerializeField]
	private Animation _aniOpen = null;
	
	[SerializeField]
	private UIPanel _panel = null;

	/// <summary>
	/// 메뉴 오픈/닫기 애니메이션 진행 여부
	/// </summary>
	private bool _isAniOpenNow = false;
	private bool _isAniCloseNow = false;

	/// <summary>
	/// 메뉴 오픈 애니메이션 시작 초기에 불리는 부분
	/// </summary>
	public void evAniOpenStart ()
	{
		// Reached when a reversed close reaches the clip start; the panel drops to depth -2, below
		// the UI it covered while open.
		if (true == _isAniCloseNow)
		{
			_isAniCloseNow = false;
			_isOpen = false;
			_panel.depth = -2;
		}
	}
	
	/// <summary>
	/// 메뉴 오픈 애니메이션 플레이 끝난 후 불리는 부분
	/// </summary>
	public void evAniOpenFinish ()
	{
		if (true == _isAniOpenNow)
		{
			_isAniOpenNow = false;
		}
	}

	///////////////////////////////////////////////////////////////////
	// 각 동작별 이벤트

	/// <summary>
	/// 메뉴 여닫기
	/// </summary>
	public void OnOpenClose ()
	{
		if (true == _isAniOpenNow ||
			true == _isAniCloseNow)
		{
			return;
		}
		if (true == IsOpen)
		{
			// Close
			_aniOpen.animation["Menu"].speed = -1.0f;
			// Closing plays the clip in reverse from its end; _isOpen and the panel depth are only
			// reset in evAniOpenStart.
			_aniOpen.animation["Menu"].time = _aniOpen.animation["Menu"].length;
			_aniOpen.Play("Menu");
			_isAniCloseNow = true;
		}
		else
		{
			// Open
			// 메뉴 버튼을 누르면 맨 위로 올라오게 변경하여 다른 UI를 가리도록 한다.
			_panel.depth = 2;
			_isOpen = true;
			_aniOpen.animation["Menu"].speed = 1.0f;
			_aniOpen.animation["Menu"].time = 0.0f;
			_aniOpen.Play("Menu");
			_isAniOpenNow = true;
		}
	}

	/// <summary>
	/// 지도
	/// </summary>
	public void OnMap ()
	{
		// Unlike the other menus, the abort event fires here with no open check and no
		// confirmation.
		sendEventBtnAbort();
	}

	/// <summary>
	/// 설정
	/// </summary>
	public void OnSetting ()
	{
		Debug.Log("SETTING");
	}

	/// <summary>
	/// 상점
	/// </summary>
	public void OnShop ()
	{
		Debug.Log("SHOPSHOP");
	}

	/// <summary>
	/// 사운드
	/// </summary>
	public void OnSound ()
	{
		Debug.Log("SOUND SETTING");
	}
}
