/*
 * Shows a question-and-answer list fetched from the server. Start sends the request, receiveData
 * parses the reply, and CreateQuestionList builds one item per entry. Titles and contents go into
 * two parallel lists, indexed by the item's position. Selecting an item looks up both lists by
 * that index and shows the content in a popup, or shows the coin detail popup when the content is
 * "@CoinDetail". Awake places the page and its scroll view just above the current foreground popup
 * depth.
 */
using System;
using System.Collections;
using UnityEngine;

public class csHelpQuestion : csFullSCComponentBase
{
	[SerializeField]
	private csStoryHPLabelCount _labelHPCount;

	[SerializeField]
	private UIScrollView _questionScrollView;

	[SerializeField]
	private UIGrid _questionGrid;

	[SerializeField]
	private UIPanel _questionPanel;

	private ArrayList titleList = new ArrayList();

	private ArrayList contentList = new ArrayList();

	protected override void Awake()
	{
		base.Awake();
		int foregroundDepth = csPopup.getForegroundDepth();
		// Pre-increment gives the page foreground+1 and the scroll view foreground+2, so the list
		// draws above the page.
		base.gameObject.GetComponent<UIPanel>().depth = ++foregroundDepth;
		this._questionScrollView.GetComponent<UIPanel>().depth = ++foregroundDepth;
	}

	protected override void Start()
	{
		base.Start();
		this.sendGetQuestionAndAnswerList();
	}

	public void OnQuestionDetail(int index)
	{
		if (csThiefCloseButton.IsAnimating)
		{
			return;
		}

		// The index is the one passed to the item's Init. It equals the position at which the
		// title and content were appended, so both lists line up.
		string title = this.titleList[index] as string;
		string message = this.contentList[index] as string;
		if (message.Equals("@CoinDetail"))
		{
			csGameManager.showPopupCoinDetail();
		}
		else
		{
			csPopup.showPopup(ePOPUP_TYPE.OK, title, message);
		}
	}

	public void OnPrev()
	{
		csMoveSceneAnimation.FadeOutAlpha(delegate(csMoveSceneAnimation anim)
		{
			// The page is hidden through alpha rather than destroyed, so csHelpPage.OnQuestion can
			// show the same object again. OnClose destroys it instead.
			this._questionPanel.alpha = 0f;
			csMoveSceneAnimation.FadeInAlpha(null);
			if (anim != null)
			{
				anim.Remove();
			}
		});
	}

	public void OnHeaderRepairHp()
	{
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

	public void PlayMoveIn()
	{
		this.UpdateView();
		int num = 0;
		foreach (csHelpQuestionItem item in this._questionGrid.gameObject.GetComponentsInChildren<csHelpQuestionItem>())
		{
			item.MoveInDelay = Mathf.Clamp01((float)num * 0.1f);
			item.PlayMoveIn();
			num++;
		}
	}

	public void OnClose()
	{
		csMoveSceneAnimation.FadeOutAlpha(delegate(csMoveSceneAnimation anim)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			csMoveSceneAnimation.FadeInAlpha(null);
			if (anim != null)
			{
				anim.Remove();
			}
		});
	}

	private void sendGetQuestionAndAnswerList()
	{
		string[] array = new string[0];
		// Sends an empty parameter array and registers receiveData as the reply callback.
		GM.NetMgr.SendPacket(array, csNetManager.Url_Type.HelpGetQuestionAndAnswerList, base.gameObject, new Func<csNetManager.Url_Type, string, bool>(this.receiveData));
	}

	private void CreateQuestionList(JSONObject jso)
	{
		// Entries are read by index from res_data, up to the count field. A missing count reads as
		// whatever jsoIntRead returns.
		int count = jsoUtil.jsoIntRead(jso, "res_data", "question_and_answer_list_cnt");
		for (int i = 0; i < count; i++)
		{
			string title = jsoUtil.jsoStringRead(jso, "res_data", "question_and_answer_list", i, "title");
			string content = jsoUtil.jsoStringRead(jso, "res_data", "question_and_answer_list", i, "content");
			csHelpQuestionItem item = csHelpQuestionItem.GetItem(base.gameObject, i, title);
			item.name = "HelpQuestionItem" + i.ToString("0000");
			item.evSelectedItem += new csHelpQuestionItem.SelectedItem(this.OnQuestionDetail);
			this.titleList.Add(title);
			this.contentList.Add(content);
			this._questionGrid.AddChild(item.gameObject.transform);
			// Each item starts its entry animation as soon as it is created, with a delay of 0.1
			// per index clamped to 1.
			item.MoveInDelay = Mathf.Clamp01((float)i * 0.1f);
			item.PlayMoveIn();
		}
		this._questionGrid.Reposition();
		this.UpdateView();
	}

	private void UpdateView()
	{
		this._questionScrollView.ResetPosition();
	}

	private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		// A null or empty reply returns false. Any other reply returns true even when the result
		// check fails, in which case no list is built.
		if (jsonStr == null || jsonStr.Equals(string.Empty))
		{
			return false;
		}
		JSONObject jSONObject = new JSONObject(jsonStr);
		if (jsoUtil.jsoResultCheck(jSONObject) && type == csNetManager.Url_Type.HelpGetQuestionAndAnswerList)
		{
			this.CreateQuestionList(jSONObject);
		}
		return true;
	}
}
