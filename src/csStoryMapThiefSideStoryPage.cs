/*
 * Side-story page on the story map. The first show requests the user's side-story state, and later
 * shows go to focusNeta. Items are added to a grid and kept in _itemList, whose order is the index
 * that all the scroll and head/tail checks use. That arithmetic treats the list in groups of
 * three. Items that need fresh status are queued in _refreshDataList. The queue also decides how a
 * state reply is parsed: when it is empty the reply gets the full parse, otherwise only the queue
 * head is refreshed and then removed. Buying an unlock item goes through a confirmation popup and,
 * if coins are short, the coin shop first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csStoryMapThiefSideStoryPage : csStoryMapThiefMapBase
{
	/// <summary>
	/// Also used as the project folder name when loading item prefabs.
	/// </summary>
	public const string kSIDESTORYPAGE = "SideStoryPage";

	[SerializeField]
	private csSideStoryPageGrid _grid;

	[SerializeField]
	private UIScrollView _scrollView;

	[SerializeField]
	private csCenterOnChildForSideStory _center;

	private List<GameObject> _itemList = new List<GameObject>();

	/// <summary>
	/// Ensures the state request is sent only on the first show.
	/// </summary>
	private bool _isFinishedSendMapStatus;

	private List<ThiefSideMasterData> _refreshDataList = new List<ThiefSideMasterData>();

	/// <summary>
	/// Kept so the buy popup can be reopened with the same item after the coin shop closes.
	/// </summary>
	private csItemInfo _unlockItemInfo;

	private csMoePhone _moe;

	/// <summary>
	/// Naming counter; it is never reset, so names keep counting across additions.
	/// </summary>
	private int _itemIdx;

	public static csStoryMapThiefSideStoryPage createInstanceFromPrefab()
	{
		csStoryMapThiefSideStoryPage result = csAssistFunc.LoadTargetProjectPrefab<csStoryMapThiefSideStoryPage>(C.MAINROOT(), "StoryMap", "ThiefSideStoryPage");
		return result;
	}

	protected override void Start()
	{
		base.Start();
	}

    /// <summary>
    /// Debug-only button that sends the side-story reset request.
    /// </summary>
    void OnGUI()
    {
        if (C.isDEBUGMODE && GUI.Button(new Rect(0, 300, 50, 50), "R"))
        {
            testSendResetStatus();
        }
    }

    public override void showAnimation()
    {
        this.showAnimationWithNetaId(null);
    }

	public override void showAnimationWithNetaId(string netaId)
	{
        base.showAnimationWithNetaId(netaId);

		if (!this._isFinishedSendMapStatus)
		{
			this._isFinishedSendMapStatus = true;
			this.sendGetSideUserState();
		}
		else
		{
			this.focusNeta(netaId);
		}
	}

	/// <summary>
	/// Item names use a three-digit counter, so the seventh addition (counter 6) is
	/// "SideStoryPageItem 006". Appending to _itemList fixes the item's index for scrolling.
	/// </summary>
	private csSideStoryPageItem addItem(ThiefSideMasterData data, int idx)
	{
		csSideStoryPageItem csSideStoryPageItem = csAssistFunc.LoadTargetProjectPrefab<csSideStoryPageItem>(C.MAINROOT(), kSIDESTORYPAGE, "SideStoryPageItem");
		csSideStoryPageItem.initData(data, idx);
		csSideStoryPageItem.evItemSelect += new csSideStoryPageItem.ItemSelect(this.evTouchItem);
		csSideStoryPageItem.evNeedRefresh += new csSideStoryPageItem.NeedRefresh(this.evNeedRefreshItemData);
		int num = this._itemIdx;
		this._itemIdx = num + 1;
		csSideStoryPageItem.name = "SideStoryPageItem " + num.ToString("000");
		this._grid.AddChild(csSideStoryPageItem.transform);
		this._itemList.Add(csSideStoryPageItem.gameObject);
		return csSideStoryPageItem;
	}

	public void OnMoveBack()
	{
		this.hideAnimationFinishEvent();
	}

	private void focusNeta(string netaId)
	{
		if (!string.IsNullOrEmpty(netaId))
		{
			using (List<GameObject>.Enumerator enumerator = this._itemList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					csSideStoryPageItem component = enumerator.Current.GetComponent<csSideStoryPageItem>();
				}
			}
		}
	}

	/// <summary>
	/// Picks the item to center near centerObj. Indices below 2 become 2. Otherwise it takes index
	/// + 1, skips past a multiple of three, and clamps to an upper bound of count - 1 - count%3
	/// (count - 2 when count%3 is 0). Example: 10 items, index 5 gives 6, then 7; the bound is 8,
	/// so item 7 is centered. Example: 9 items, index 8 gives 10, clamped to 7.
	/// </summary>
	private void focusObj(GameObject centerObj)
	{
		int num = this._itemList.IndexOf(centerObj);
		if (num < 2)
		{
			num = 2;
		}
		else
		{
			num++;
			num = ((num % 3 == 0) ? (num + 1) : num);
			int num2 = this._itemList.Count - 1;
			int num3 = this._itemList.Count % 3;
			num2 = ((num3 == 0) ? (num2 - 1) : (num2 - num3));
			if (num > num2)
			{
				num = num2;
			}
		}
		if (num < this._itemList.Count)
		{
			// A huge spring strength makes the jump near-instant. The one-shot onFinished handler
			// then restores strength 8 and clears itself.
			this._center.springStrength = 9999f;
			this._center.onFinished += delegate()
			{
				this._center.springStrength = 8f;
				this._center.onFinished = null;
			};
			this._center.CenterOn(this._itemList[num].transform);
		}
	}

	/// <summary>
	/// Steps right with the same skip-and-clamp as focusObj but without the lower clamp. Example: 7
	/// items, centered 2 gives 3, skipped to 4; the bound is 5.
	/// </summary>
	public override void scrollRight()
	{
		base.scrollRight();
		if (this._itemList.Count <= 0)
		{
			return;
		}
		if (this._center.centeredObject == null)
		{
			return;
		}
		int num = this._itemList.IndexOf(this._center.centeredObject);
		int num2 = num + 1;
		num2 = ((num2 % 3 == 0) ? (num2 + 1) : num2);
		int num3 = this._itemList.Count - 1;
		int num4 = this._itemList.Count % 3;
		num3 = ((num4 == 0) ? (num3 - 1) : (num3 - num4));
		if (num2 > num3)
		{
			num2 = num3;
		}
		if (0 <= num2 && num2 < this._itemList.Count)
		{
			this._center.CenterOn(this._itemList[num2].transform);
		}
	}

	/// <summary>
	/// Also true with no items or nothing centered. Tail means the centered index is at least count
	/// - 1 - count%3, or count - 3 when count%3 is 0. That gives 6 for 9 items and 8 for 10.
	/// </summary>
	public override bool isListTail()
	{
		if (this._itemList.Count <= 0)
		{
			return true;
		}
		if (this._center.centeredObject == null)
		{
			return true;
		}
		int num = this._itemList.IndexOf(this._center.centeredObject);
		int num2 = this._itemList.Count - 1;
		int num3 = this._itemList.Count % 3;
		num2 = ((num3 == 0) ? (num2 - 2) : (num2 - num3));
		return num >= num2;
	}

	/// <summary>
	/// Steps one item left with no skipping, clamped to the range 2..count-1. Example: centered 6
	/// gives 5, and centered 3 gives 2.
	/// </summary>
	public override void scrollLeft()
	{
		base.scrollLeft();
		if (this._itemList.Count <= 0)
		{
			return;
		}
		if (this._center.centeredObject == null)
		{
			return;
		}
		int num = this._itemList.IndexOf(this._center.centeredObject);
		int num2 = num - 1;
		if (num2 < 2)
		{
			num2 = 2;
		}
		if (num2 >= this._itemList.Count)
		{
			num2 = this._itemList.Count - 1;
		}
		if (0 <= num2)
		{
			this._center.CenterOn(this._itemList[num2].transform);
		}
	}

	/// <summary>
	/// True with no items, with nothing centered, or when the centered index is among the first
	/// three.
	/// </summary>
	public override bool isListHead()
	{
		if (this._itemList.Count <= 0)
		{
			return true;
		}
		if (this._center.centeredObject == null)
		{
			return true;
		}
		int num = this._itemList.IndexOf(this._center.centeredObject);
		return num < 3;
	}

	private void evTouchItem(ThiefSideMasterData data)
	{
	}

	/// <summary>
	/// Queues the item before the request so the reply is parsed as a single refresh for it.
	/// </summary>
	private void evNeedRefreshItemData(ThiefSideMasterData data)
	{
		this._refreshDataList.Add(data);
		this.sendGetSideUserStatusSingle();
	}

    private void showBuyPoppup(string sceMasterId, csItemInfo itemInfo)
    {
        if (itemInfo != null)
        {
            this._unlockItemInfo = itemInfo;
            string bodyText = csGameManager.GetString("ST000041");
            bodyText = bodyText.Replace("@d", itemInfo.Coin.ToString());
            if (itemInfo.Coin <= this.GM.GameInfo.StatusInfo.Coin)
            {
                csPopup.showPopupOK(string.Empty, string.Empty, bodyText, delegate(string key)
                {
                    this.sendBuyDirectItem(sceMasterId, itemInfo);
                }, null);
            }
            else
            {
                csPopup.showPopupOK(string.Empty, string.Empty, bodyText, delegate(string key)
                {
                    csCoinListPopup.createInstanceFromPrefab(delegate(bool isBought)
                    {
                        this.showBuyPoppup(sceMasterId, this._unlockItemInfo);
                    });
                }, null);
            }
        }
    }

    private void sendBuyDirectItem(string sceMasterId, csItemInfo info)
    {
        // Buys exactly one unit; a success reply goes to receiveData and an error reply to
        // receiveErrorData.
        string[] header = new string[]
		{
			"sce_master_id",
			sceMasterId,
			"sale_id",
			info.SaleId,
			"item_id",
			info.ItemId,
			"cnt",
			"1"
		};
        this.GM.NetMgr.SendPacket(header, csNetManager.Url_Type.ShopBuyDirectItem, base.gameObject, new Func<csNetManager.Url_Type, string, bool>(this.receiveData), new Func<csNetManager.Url_Type, string, bool>(this.receiveErrorData), null);
    }

	private void sendGetSideUserStatusSingle()
	{
		if (this._refreshDataList.Count > 0)
		{
			base.StopCoroutine("sendOrderUsetStatusSingle");
			base.StartCoroutine(this.sendOrderUsetStatusSingle());
		}
		else
		{
			MyDebug.Log("sendGetSideUserStatusSingle -- NOT FOUND SIDE MASTER DATA");
		}
	}

	private IEnumerator sendOrderUsetStatusSingle()
	{
		yield return null;
	}

	/// <summary>
	/// Clears the queue so the reply takes the full-parse branch in receiveData; the request
	/// carries no header fields.
	/// </summary>
	private void sendGetSideUserState()
	{
		this._refreshDataList.Clear();
		string[] header = new string[0];
		C.GM().NetMgr.SendPacket(header, csNetManager.Url_Type.SSStoryState, base.gameObject, new Func<csNetManager.Url_Type, string, bool>(this.receiveData));
	}

    private void testSendResetStatus()
    {
        string[] header = new string[]{
            "user_id",
            this.GM.GameInfo.UserInfo.UserID
        };
        this.GM.NetMgr.SendPacket(header, csNetManager.Url_Type.TestResetSideStoryStatus, base.gameObject, new Func<csNetManager.Url_Type, string, bool>(this.receiveData));
    }

	/// <summary>
	/// Returns false only for an empty reply. After a purchase the queue still holds the item, so
	/// the refresh that follows targets it.
	/// </summary>
	public bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		if (jsonStr == null || jsonStr.Equals(string.Empty))
		{
			return false;
		}
		JSONObject jSONObject = new JSONObject(jsonStr);
		if (jsoUtil.jsoResultCheck(jSONObject))
		{
			switch (type)
			{
			case csNetManager.Url_Type.SSStoryState:
				if (this._refreshDataList.Count == 0)
				{
					this.parsingSideUserStatus(jSONObject);
				}
				else
				{
					this.parsingSideUserStatusSingle(jSONObject);
				}
				break;
			case csNetManager.Url_Type.ShopBuyDirectItem:
				csGameManager.jsoParsingDirectItemCommonParameter(jSONObject);
				this.sendGetSideUserStatusSingle();
				break;
			}
		}
		return true;
	}

	/// <summary>
	/// Shows the server's res_message in an OK popup.
	/// </summary>
	private bool receiveErrorData(csNetManager.Url_Type type, string jsonStr)
	{
		if (string.IsNullOrEmpty(jsonStr))
		{
			return false;
		}
		JSONObject res = new JSONObject(jsonStr);
		string text = jsoUtil.jsoStringRead(res, "res_message");
		csPopup.showPopupOK(string.Empty, string.Empty, text, null, string.Empty);
		return true;
	}

	private void parsingSideUserCommon(JSONObject jso)
	{
		// Reads the unread notice count and forwards it through sendNoticeCount.
		bool flag = jsoUtil.jsoStringRead(jso, "res_data", "mission_flag").Equals("Y");
		int num = jsoUtil.jsoIntRead(jso, "res_data", "unread_notice_cnt");
		this.sendNoticeCount(num);
	}

	/// <summary>
	/// Expects a non-empty queue, since it reads and removes index 0; receiveData only calls it in
	/// that case.
	/// </summary>
	private void parsingSideUserStatusSingle(JSONObject jso)
	{
		this.parsingSideUserCommon(jso);
		int num = jsoUtil.jsoIntRead(jso, "res_data", "ss_list_cnt");
		bool flag = false;
		for (int i = 0; i < num; i++)
		{
			string refreshMasterId = jsoUtil.jsoStringRead(jso, "res_data", "ss_list", i, "sce_master_id");
			string refreshStatus = jsoUtil.jsoStringRead(jso, "res_data", "ss_list", i, "status");
			string investigationTimeStr = jsoUtil.jsoStringRead(jso, "res_data", "ss_list", i, "investigation_time");
			int investigationProgress = jsoUtil.jsoIntRead(jso, "res_data", "ss_list", i, "investigation_progress");
			int eventCnt = jsoUtil.jsoIntRead(jso, "res_data", "ss_list", i, "cnt");
			bool isRead = jsoUtil.jsoStringRead(jso, "res_data", "ss_list", i, "read_flag").Equals("Y");
			int consumeCoin = jsoUtil.jsoIntRead(jso, "res_data", "ss_list", i, "consumed_coin");
			bool isPurchased = jsoUtil.jsoStringRead(jso, "res_data", "ss_list", i, "is_purchased").Equals("Y");
			// Any entry with an investigation time records its master id and time on the current
			// thief story info; a later entry overwrites an earlier one.
			if (!string.IsNullOrEmpty(investigationTimeStr))
			{
				flag = true;
				StoryInfoThief storyInfo = this.GM.GameInfo.getCurrentStoryInfo<StoryInfoThief>();
				storyInfo.InvestigationSceMasterId = refreshMasterId;
				storyInfo.InvestigationTimeStr = investigationTimeStr;
			}
			using (List<GameObject>.Enumerator enumerator = this._itemList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					csSideStoryPageItem component = enumerator.Current.GetComponent<csSideStoryPageItem>();
					// Items are matched against the queue head, not against the entry's master id.
					if (component.Data.Equals(this._refreshDataList[0]))
					{
						component.refresh();
						break;
					}
				}
			}
		}
		// When no entry has an investigation time, both stored values are cleared.
		if (!flag)
		{
			StoryInfoThief currentStoryInfo = this.GM.GameInfo.getCurrentStoryInfo<StoryInfoThief>();
			currentStoryInfo.InvestigationSceMasterId = null;
			currentStoryInfo.InvestigationTimeStr = null;
		}
		if (this._moe != null)
		{
			this._moe.NeedRefreshMoePhone(this._refreshDataList[0]);
		}
		// Removes the head so the next queued refresh becomes index 0.
		this._refreshDataList.RemoveAt(0);
	}

	private void parsingSideUserStatus(JSONObject jso)
	{
		this.parsingSideUserCommon(jso);
	}
}
