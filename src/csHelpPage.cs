/*
 * Runs the help screen, which has two tabs, Help and Question, and buttons that open popups, web
 * pages or other scenes. SelectTab stores the chosen tab, and UpdateView restyles the tab buttons
 * at once. Update then moves each panel's alpha toward 1 or 0 every frame and switches the panel
 * objects on or off when they reach the ends. When a panel becomes active again, the matching
 * list's PlayMoveIn runs so its items animate in. Awake fills the question grid with ten items
 * before the first view update.
 */
using UnityEngine;

public class csHelpPage : csFullSCComponentBase
{
	public enum HelpTabTypes
	{
		Help,
		Question,
		Count
	}

	private const csHelpPage.HelpTabTypes kInitTabType = csHelpPage.HelpTabTypes.Help;

	private csHelpPage.HelpTabTypes _helpTabType;

	[SerializeField]
	private UIWidget[] _widgetTabBtnDefault;

	[SerializeField]
	private UILabel[] _tabBtnLabels;

	[SerializeField]
	private UIPanel[] _tabPanels;

	[SerializeField]
	private csStoryHPLabelCount _labelHPCount;

	[SerializeField]
	private UIScrollView _questionScrollView;

	[SerializeField]
	private UIGrid _questionGrid;

	[SerializeField]
	private GameObject _objStaffRollButton;

	[SerializeField]
	private csHelpHelp _helpHelp;

	[SerializeField]
	private csHelpQuestion _helpQuestion;

	private GameObject helpQuestionObj;

	private Color kTAB_DEFAULT_COLOR = new Color(1f, 1f, 1f);

	private Color kTAB_SELECTED_COLOR = new Color(0.192f, 0.462f, 0.333f);

	/// <summary>
	/// Time for a full fade. Update changes alpha by deltaTime divided by this value each frame.
	/// </summary>
	[SerializeField]
	private float _tabFadeDuration = 0.1f;

	public csHelpPage.HelpTabTypes HelpTabType
	{
		get
		{
			return this._helpTabType;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this.CreateQuestionList();
		this._helpTabType = csHelpPage.HelpTabTypes.Help;
		this.UpdateView();
	}

	protected override void Start()
	{
		base.Start();
		csMoveSceneAnimation.FadeInAlpha(null);
		string userKey = "kuserkeystaffroll";
		userKey = csAssistFunc.EncriptString(userKey);
		// The staff roll button is shown only once a PlayerPrefs entry exists under the key
		// returned by csAssistFunc.EncriptString.
		bool isFirstView = !PlayerPrefs.HasKey(userKey);
		if (null != this._objStaffRollButton)
		{
			this._objStaffRollButton.SetActive(!isFirstView);
		}
		if (null != this._questionScrollView)
		{
			this._questionScrollView.ResetPosition();
		}
	}

	private void CreateQuestionList()
	{
		if (null != this._questionGrid)
		{
			// Creates ten items, each wired to OnQuestionDetail with its own index.
			for (int i = 0; i < 10; i++)
			{
				csHelpQuestionItem item = csHelpQuestionItem.GetItem(this._questionGrid.gameObject, i, "TITLE");
				item.name = "HelpQuestionItem " + i;
				item.evSelectedItem += new csHelpQuestionItem.SelectedItem(this.OnQuestionDetail);
			}
			this._questionGrid.Reposition();
		}
	}

	private void UpdateView()
	{
		if (null != this._questionScrollView)
		{
			this._questionScrollView.ResetPosition();
		}
		if (null != this._widgetTabBtnDefault)
		{
			for (int i = 0; i < 2; i++)
			{
				if (i < this._widgetTabBtnDefault.Length)
				{
					// For the selected tab the default button background is hidden, and for the
					// other tab it is shown. Only indexes below both 2 and the array length are
					// touched.
					this._widgetTabBtnDefault[i].alpha = ((i != (int)this._helpTabType) ? 1f : 0f);
				}
			}
		}
		if (null != this._tabBtnLabels)
		{
			for (int j = 0; j < 2; j++)
			{
				if (j < this._tabBtnLabels.Length)
				{
					// The selected tab's label gets the green selected color, and the other tab's
					// label stays white.
					this._tabBtnLabels[j].color = ((j != (int)this._helpTabType) ? this.kTAB_DEFAULT_COLOR : this.kTAB_SELECTED_COLOR);
				}
			}
		}
	}

	private void Update()
	{
		for (int i = 0; i < 2; i++)
		{
			if (i < this._tabPanels.Length)
			{
				float alpha = this._tabPanels[i].alpha;
				float speed = 1f / this._tabFadeDuration;
				// Example: with a 0.1 s fade at 60 fps, alpha moves by about 0.167 per frame, so a
				// switch takes six frames. The clamp keeps alpha within 0..1.
				alpha = Mathf.Clamp01(alpha + ((i != (int)this._helpTabType) ? (-speed) : speed) * Time.deltaTime);
				this._tabPanels[i].alpha = alpha;
				// A panel is deactivated only once it is fully transparent. It is reactivated on
				// the first frame its alpha rises above 0, and that is when its list's move-in
				// animation replays.
				if (alpha == 0f)
				{
					if (this._tabPanels[i].gameObject.activeSelf)
					{
						this._tabPanels[i].gameObject.SetActive(false);
					}
				}
				else if (!this._tabPanels[i].gameObject.activeSelf)
				{
					this._tabPanels[i].gameObject.SetActive(true);
					if (i == 0 && null != this._helpHelp)
					{
						this._helpHelp.PlayMoveIn();
					}
					else if (i == 1 && null != this._helpQuestion)
					{
						this._helpQuestion.PlayMoveIn();
					}
				}
			}
		}
	}

	private void SelectTab(csHelpPage.HelpTabTypes tabType)
	{
		this._helpTabType = tabType;
		this.UpdateView();
	}

	private void OnPrevImpl(csMoveSceneAnimation anim)
	{
		this.GM.MovePrevScene();
	}

	public void OnPrev()
	{
		csMoveSceneAnimation.FadeOutAlpha(new csMoveSceneAnimation.MoveSceneAnimationEnd(this.OnPrevImpl));
	}

	public void OnTabHelp()
	{
		this.SelectTab(csHelpPage.HelpTabTypes.Help);
	}

	public void OnTabQuestion()
	{
		this.SelectTab(csHelpPage.HelpTabTypes.Question);
	}

	public void OnHelp()
	{
		this.SelectTab(csHelpPage.HelpTabTypes.Help);
	}

	public void OnHowToPlay()
	{
		csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty, "OnHowToPlay");
	}

	public void OnGemHistroy()
	{
		csGemHistoryPopup.showPopup();
	}

	public void OnTakeOver()
	{
		csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty, "Hikitsugi");
	}

	public void OnTermsOfUse()
	{
		csWebView.ShowTerms();
	}

	public void OnPrivacyPolicy()
	{
		csWebView.ShowPrivacy();
	}

	public void OnActOnSettlement()
	{
		csWebView.ShowShikin();
	}

	public void OnSpecifiedCommercialTransactionsLaw()
	{
		csWebView.ShowTokusho();
	}

	public void OnMoveDevice()
	{
		csMoveDevicePage.showPopup(string.Empty);
	}

	public void OnMoveDeviceTop()
	{
		csMoveDeviceTop.showPopup();
	}

	public void OnHeaderRepairHp()
	{
		// The first callback refreshes the HP countdown label from the next recovery time. The
		// second callback moves to the shop scene with swap data built from STORY_MAP.
		GameHandlerMoney.repairHp(true, delegate
		{
			if (null != this._labelHPCount)
			{
				this._labelHPCount.setTargetTime(this.GM.GameInfo.StatusInfo.NextHPRecoveryDateTime);
				this._labelHPCount.resetLabelStats();
			}
		}, delegate
		{
			csStoryMapMoneySwapData swap = new csStoryMapMoneySwapData(csGameManager.SceneState.STORY_MAP, 0, 5);
			this.GM.MoveScene(csGameManager.SceneState.SHOP, swap);
		});
	}

	public void OnQuestion()
	{
		string root = "Help";
		string className = "HelpQuestion";
		// The question prefab is loaded under the main root only once. Later calls make the
		// existing panel fully opaque again, which undoes csHelpQuestion.OnPrev setting that alpha
		// to 0.
		if (null == this.helpQuestionObj)
		{
			this.helpQuestionObj = csAssistFunc.LoadTargetProjectPrefab(C.MAINROOT(), root, className);
		}
		else
		{
			UIPanel component = this.helpQuestionObj.GetComponent<UIPanel>();
			component.alpha = 1f;
		}
	}

	public void OnQuestionDetail(int index)
	{
		csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty, "AAAAAAAAAAAAAAAAA : " + index);
	}

	public void OnRestore()
	{
		this.GM.BuyCoin.restore();
	}

	public void OnStaffRoll()
	{
		byte eventPage = 0;
		byte eventQuestPage = 0;
		// The swap data records HELP as the scene state, with both page values set to zero.
		csSceneSwapData swap = new csSceneSwapData(csGameManager.SceneState.HELP, eventPage, eventQuestPage);
		this.GM.MoveScene(csGameManager.SceneState.STAFF_ROLL, swap);
	}

	public void OnInquire()
	{
		csWebView.ShowInformation();
	}
}
