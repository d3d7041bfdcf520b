/*
 * Popup that lists the story introduction entries for a stage and lets the player read it or
 * cancel. showPopup looks up the entries, instantiates the prefab, stacks its panels above the
 * current foreground depth and calls Init, which fills the grid and labels. Awake and StartProc
 * fade the root panel in, and closeAnimation fades it out. _isShowAnimationNow stays true during
 * either fade, so OnOK and OnClose ignore taps then. Reading is reported through
 * evIntroductionRead; moveSideStory then plays the change animation, waits for
 * evChangeAnimationFinished, shows the loading page and starts the side-story transition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csStoryIntroductionPopup : csFullSCComponentBase
{
	[SerializeField] private UIScrollView _scrollView;
	[SerializeField] private csUIGrid _grid = null;
	[SerializeField] private UIPanel _panelShowUI;
	[SerializeField] private UIPanel _panelHeader = null;
	[SerializeField] private UITexture _textureHeaderBG = null;
	[SerializeField] private UILabel _labelTitle = null;
	[SerializeField] private UILabel _labelHeaderNeedCoin;
	[SerializeField] private UILabel _labelButtonOK;
	[SerializeField] private UILabel _labelButtonOKWithoutStar;
	[SerializeField] private UILabel _labelSideStoryType;
	[SerializeField] private UISprite _labelStarSprite;

    private Animation _anim;
    private bool _isShowAnimationNow;
	private bool _isChangeAnimationFinished;

	public delegate void Introduction(csStoryIntroductionPopup popup);
	public event Introduction evIntroductionCancel;
	public event Introduction evIntroductionRead;

	/// <summary>
	/// Returns null without creating anything when no entry list exists for stageId, so callers
	/// must check the result before subscribing to its events.
	/// </summary>
	public static csStoryIntroductionPopup showPopup(string stageId, bool isUnread, int needCoin, ThiefStageData.SideTypes sideType, string title)
	{
		csStoryIntroductionPopup popup = null;

		List<csStoryIntroductionInfo> list = IntroductionList(stageId);
		if( list != null )
		{
			popup = csAssistFunc.LoadTargetProjectPrefab<csStoryIntroductionPopup>(C.MAINROOT(), "Common", "StoryIntroductionPopup");
			
			// Each panel takes the next depth above the current foreground depth: for a foreground
			// depth of 10 the root gets 11, the scroll view 12, the header 13 and _panelShowUI 14,
			// so the show UI draws on top.
			int depth = csAssistFunc.getForegroundDepth();
			popup.gameObject.GetComponent<UIPanel>().depth = ++depth;
			popup._scrollView.panel.depth = ++depth;
			popup._panelHeader.depth = ++depth;
			popup._panelShowUI.depth = ++depth;

			popup.transform.localScale = new Vector3(1, 1, 1);
			popup.Init(isUnread, needCoin, list, sideType, title);
		}
		return popup;
	}

	//--------------------------------------------------
	// 秘密の話ルートの取得
	//--------------------------------------------------
	private static List<csStoryIntroductionInfo> IntroductionList(string sceMasterId)
	{
		return C.GM().StrMgr.StoryIntroduction.getListWithSceMasterId(sceMasterId);
	}
		
	//--------------------------------------------------
	#region MonoBehaviour functions
	//--------------------------------------------------
    protected override void Awake()
    {
        base.Awake();
        // Keeps OnOK and OnClose blocked until StartProc has finished the fade-in.
        _isShowAnimationNow = true;

        var panel = gameObject.GetComponent<UIPanel>();
        // The panel starts transparent so nothing is visible before StartProc fades it in.
        panel.alpha = 0;

        _anim = gameObject.GetComponent<Animation>();
    }
	//--------------------------------------------------
    protected override void Start()
    {
        base.Start();

        StartCoroutine( StartProc() );
    }
	//--------------------------------------------------
    private IEnumerator StartProc()
    {
        // Waits one frame before the fade begins.
        yield return null;

        UIPanel panel;
        panel = gameObject.GetComponent<UIPanel>();
        panel.alpha = 0;

        float time = 0;
        while( time < 1 )
        {
            // Alpha rises by 3 per second, so the fade-in takes about a third of a second; the
            // last step can pass 1, and the line after the loop sets exactly 1.
            time += 3f * Time.deltaTime;
            panel.alpha = time;
            yield return null;
        }
        panel.alpha = 1;
        _isShowAnimationNow = false;
    }
	//--------------------------------------------------
   
    private void Init( bool isUnread, int needCoin, List<csStoryIntroductionInfo> introductionList, ThiefStageData.SideTypes sideType, string title)
	{
 		int index = 0;
		// Items that fail to create are skipped without using up an index, so names stay
		// contiguous: the fourth item created is "StoryIntroductionItem0003" however many were
		// skipped.
		foreach( csStoryIntroductionInfo info in introductionList )
		{
			csStoryIntroductionItem child = csStoryIntroductionItem.createInstanceFromPrefab( info );
			if( child == null ) continue;
			child.name = "StoryIntroductionItem" + index.ToString("0000");
			_grid.AddChild( child.transform );
			index++;
		}
		// Repositions once after all children are added, then resets the scroll view to its start
		// position.
		_grid.Reposition();
		_scrollView.ResetPosition();

		_labelTitle.text = title;
        // Unread introductions show the star and the coin-priced OK label; read ones show only the
        // plain OK label.
        _labelStarSprite.gameObject.SetActive(isUnread);
		_labelButtonOK.gameObject.SetActive(isUnread);
		_labelButtonOKWithoutStar.gameObject.SetActive(!isUnread);


		if (isUnread)
		{
			// needCoin is divided by 100 with integer division before it replaces "@d", so 250
			// displays as 2 and 99 as 0; the header label below uses the same value.
			_labelButtonOK.text = csGameManager.GetString("CM000135").Replace("@d", (needCoin/100).ToString());
		}
		else
		{
			_labelButtonOKWithoutStar.text = csGameManager.GetString("CM000136");
		}
		int coinValue = needCoin / 100;
		_labelHeaderNeedCoin.text = "x" + coinValue;

		// Each listed side type selects its own string key for the side-story label.
		string sideTypeKey = null;
		switch( sideType )
		{
		case ThiefStageData.SideTypes.Line:
			sideTypeKey = "ST000055";
			break;
		case ThiefStageData.SideTypes.Monolog:
			sideTypeKey = "ST000056";
			break;
		case ThiefStageData.SideTypes.Story:
			sideTypeKey = "ST000057";
			break;
		case ThiefStageData.SideTypes.LineMonolog:
			sideTypeKey = "ST000058";
			break;
		case ThiefStageData.SideTypes.LineStory:
			sideTypeKey = "ST000059";
			break;
		case ThiefStageData.SideTypes.MonologStory:
			sideTypeKey = "ST000060";
			break;
		case ThiefStageData.SideTypes.LineMonologStory:
			sideTypeKey = "ST000061";
			break;
		}
		_labelSideStoryType.text = csGameManager.GetString(sideTypeKey);
	}
	
	private void OnDestroy()
	{
		// Clearing the events releases the popup's references to its subscribers once it is
		// destroyed.
		evIntroductionCancel = null;
		evIntroductionRead = null;
	}

    /// <summary>
	//  Close押下時に呼ばれる
	// </summary>
	public void OnClose()
	{
		// Taps during either fade are ignored, which also keeps a second OnClose from starting
		// another fade-out.
		if(_isShowAnimationNow) return;
		StartCoroutine(closeAnimation());
	}
	
	// ◆ 決定ボタンを押した時
	public void OnOK()
	{
		if(_isShowAnimationNow) return;
		// Only raises the event; this method neither closes the popup nor starts a transition
		// itself.
		if( evIntroductionRead != null )
		{
			evIntroductionRead( this );
		}
	}
		
	public void moveSideStory(string stageId, int needCoin)
	{
		StartCoroutine(delayanimation(stageId, needCoin));
	}

	//---------------------
	// アニメーションが完了したらフラグを立てる
	//--------------------
	public void evChangeAnimationFinished()
	{
		// Releases the wait loop in delayanimation.
		_isChangeAnimationFinished = true;
	}
	//--------------------------------------------------
	#endregion MonoBehaviour functions
	//--------------------------------------------------


	//--------------------------------------------------
	#region private functions
	//--------------------------------------------------
    private IEnumerator closeAnimation()
    {
        // Set first so that OnOK and OnClose are ignored while fading out.
        _isShowAnimationNow = true;
        UIPanel panel;
        panel = gameObject.GetComponent<UIPanel>();
        panel.alpha = 1;

        float time = 1;
        while( time > 0 )
        {
            time -= 3f * Time.deltaTime;
            panel.alpha = time;
            yield return null;
        }

        panel.alpha = 0;

        // The cancel event fires only after the alpha reaches zero, and OnBack runs after the
        // subscribers have been called.
        if( evIntroductionCancel != null )
		{
			evIntroductionCancel( this );
		}

        OnBack();
    }
	
	//--------------------
	// 掛け合いの時はこっちのルートに入る
	//------------------
	private IEnumerator delayanimation(string stageId, int needCoin)
	{
		// Plays the root Animation component, then polls once per frame until
		// evChangeAnimationFinished sets the flag.
		_anim.Play();

		while (!_isChangeAnimationFinished)
		{
			yield return null;
		}
		// 遷移開始
		// ロードページを出す
		csLoadStoryThiefTitleLoadingPage.show( _labelTitle.text );

		// ストーリーステージからかストーリーマップから来たか
		bool isStoryMap = FindObjectOfType<csAnotherStoryPage>() == null;
		// isStoryMap is true when no csAnotherStoryPage object exists in the scene; the scene
		// state passed is STORY_MAP either way.
		GameHandlerThief.moveSideStory(csGameManager.SceneState.STORY_MAP, stageId, needCoin, isStoryMap);
	}


	//--------------------------------------------------
	#endregion private functions
	//--------------------------------------------------

}
