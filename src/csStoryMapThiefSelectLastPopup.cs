/*
 * Popup that lets the player pick one stage in a season's final choice. It has two entry paths.
 * The list overload of show hands the stage list over, so the item slots fill at Start. The
 * stage-id overload leaves the list null, so Start first sends an end-scene request. Its reply
 * updates player status and requests the season's stage states, which are merged into the local
 * season list before startProc runs again. After the show animation, the popup either forces the
 * given stage by tapping it twice or enables touch on every tile. A confirmed choice plays a
 * per-slot animation, and evAnimationSelectFinished passes the chosen data to the caller's
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csStoryMapThiefSelectLastPopup : MonoBehaviour
{
	public delegate void SelectedData(ThiefStageData data);

	public delegate void CancelPopup();

	private csStoryMapThiefSelectLastPopup.SelectedData _evSelectedData;

	private csStoryMapThiefSelectLastPopup.CancelPopup _evCancelPopup;

	/// <summary>
	/// Null until set by the list overload of show or rebuilt in receiveData; startProc treats null
	/// as the cue to start the server round trip.
	/// </summary>
	internal List<ThiefStageData> _listData;

	/// <summary>
	/// Stage chosen automatically after the show animation; its first two characters also serve as
	/// the season id for the status request.
	/// </summary>
	internal string _forceSelectStageId;

	internal string _curSceMasterId;

	[SerializeField]
	private csStoryMapThiefSelectLastItem[] _items;

	[SerializeField]
	private Animation _anim;

	[SerializeField]
	private csKira _kira;

	/// <summary>
	/// Makes the sparkle blink start only on the first non-confirming tap.
	/// </summary>
	private bool _isFirstSelected;

	private ThiefStageData _selectedData;

	/// <summary>
	/// Cleared once a stage is confirmed, so every later tap, including the delayed forced tap, is
	/// ignored.
	/// </summary>
	private bool _isSelectEnable = true;

	/// <summary>
	/// Depth is foreground + 1 so the popup sits above whatever popup is currently frontmost;
	/// _listData stays null here, which makes Start fetch data first.
	/// </summary>
	public static csStoryMapThiefSelectLastPopup show(string stageId, string currentMasterId, csStoryMapThiefSelectLastPopup.SelectedData ev, csStoryMapThiefSelectLastPopup.CancelPopup evCancelPopup)
	{
		csStoryMapThiefSelectLastPopup component = csAssistFunc.LoadTargetProjectPrefab<csStoryMapThiefSelectLastPopup>(C.MAINROOT(), "StoryMap", "StoryMapThiefSelectLastPopup");
		component._forceSelectStageId = stageId;
		component._evSelectedData = ev;
		component._evCancelPopup = evCancelPopup;
		component._curSceMasterId = currentMasterId;
		UIPanel component2 = component.GetComponent<UIPanel>();
		int foregroundDepth = csPopup.getForegroundDepth();
		component2.depth = foregroundDepth + 1;
		return component;
	}

	/// <summary>
	/// The list should hold exactly one entry per item slot, in slot order.
	/// </summary>
	public static csStoryMapThiefSelectLastPopup show(List<ThiefStageData> list, csStoryMapThiefSelectLastPopup.SelectedData ev, csStoryMapThiefSelectLastPopup.CancelPopup evCancelPopup)
	{
		csStoryMapThiefSelectLastPopup component = csAssistFunc.LoadTargetProjectPrefab<csStoryMapThiefSelectLastPopup>(C.MAINROOT(), "StoryMap", "StoryMapThiefSelectLastPopup");
		component._listData = list;
		component._evSelectedData = ev;
		component._evCancelPopup = evCancelPopup;
		UIPanel component2 = component.GetComponent<UIPanel>();
		int foregroundDepth = csPopup.getForegroundDepth();
		component2.depth = foregroundDepth + 1;
		return component;
	}

	private void Awake()
	{
	}

	private void Start()
	{
		this.startProc();
	}

	private void startProc()
	{
		if (this._listData != null)
		{
			// On a count mismatch it only logs, and the slots keep their serialized data, yet the
			// show animation still plays.
			if (this._listData.Count == this._items.Length)
			{
				for (int i = 0; i < this._items.Length; i++)
				{
					this._items[i].setData(this._listData[i]);
				}
			}
			else
			{
				MyDebug.Log(string.Concat(new object[]
				{
					"NANNKA  O KA SHI I YO ! ! ! !  list cnt = ",
					this._listData.Count,
					", items cnt = ",
					this._items.Length
				}));
			}
		}
		else
		{
			// No list yet: the end-scene reply leads, through a second request, back into
			// startProc with a list.
			this.sendEndScene(this._curSceMasterId);
			return;
		}
		// Only reached with a list in place; evAnimationShowFinished continues the flow after this
		// clip.
		this._anim.clip = this._anim.GetClip("LastSelectShow");
		this._anim.Play();
	}

	public void OnClosePopup()
	{
		if (this._evCancelPopup != null)
		{
			this._evCancelPopup();
		}
		this.removePopup();
	}

	public void removePopup()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Forced path: shows played markers but never enables the colliders, then taps the target now
	/// and again one second later so the second tap confirms it. If no slot matches the id, nothing
	/// is selected and touch stays off.
	/// </summary>
	public void evAnimationShowFinished()
	{
		if (!string.IsNullOrEmpty(this._forceSelectStageId))
		{
			for (int i = 0; i < this._items.Length; i++)
			{
				this._items[i].setPlayRecord();
			}
			for (int j = 0; j < this._items.Length; j++)
			{
				if (this._items[j].Data.StageId.Equals(this._forceSelectStageId))
				{
					this.OnTapStage(this._items[j].gameObject);
					base.StartCoroutine(this.delayForceTouch(this._items[j].gameObject));
					break;
				}
			}
		}
		else
		{
			for (int k = 0; k < this._items.Length; k++)
			{
				this._items[k].setTouchEnable();
			}
		}
	}

	private IEnumerator delayForceTouch(GameObject obj)
	{
		yield return new WaitForSeconds(1f);
		this.OnTapStage(obj);
		yield break;
	}

	/// <summary>
	/// Passes _selectedData, which is still null if no stage was confirmed.
	/// </summary>
	public void evAnimationSelectFinished()
	{
		if (this._evSelectedData != null)
		{
			this._evSelectedData(this._selectedData);
		}
	}

	/// <summary>
	/// A tap on an unselected tile selects it and deselects the others. A tap on the already
	/// selected tile confirms it.
	/// </summary>
	public void OnTapStage(GameObject obj)
	{
		if (!this._isSelectEnable)
		{
			return;
		}
		csStoryMapThiefSelectLastItem component = obj.GetComponent<csStoryMapThiefSelectLastItem>();
		if (component != null)
		{
			if (component.setSelected(true))
			{
				// Slot index of the tapped tile, defaulting to 0 if not found; slot 3 plays clip
				// "LastSelect03".
				int num = 0;
				for (int i = 0; i < this._items.Length; i++)
				{
					if (this._items[i].Equals(component))
					{
						num = i;
						break;
					}
				}
				this._isSelectEnable = false;
				this._selectedData = component.Data;
				this._anim.clip = this._anim.GetClip("LastSelect" + num.ToString("D2"));
				this._anim.Play();
				// Sparkle is stopped and faded out once the choice is locked.
				this._kira.stopAnimation();
				this._kira.StartAnimationFadeout();
			}
			else
			{
				// First tap on a tile: the sparkle moves onto it.
				this._kira.transform.position = component.transform.position;
				if (!this._isFirstSelected)
				{
					this._kira.StartAnimationBlinkOnly();
					this._isFirstSelected = true;
				}
				// Other tiles are deselected so only one holds _isSelected; tapping a different
				// tile afterwards counts as a first tap again.
				for (int j = 0; j < this._items.Length; j++)
				{
					if (!this._items[j].Equals(component))
					{
						this._items[j].setSelected(false);
					}
				}
			}
		}
	}

	private void sendEndScene(string sceMasterId)
	{
		csGameManager csGameManager = C.GM();
		string[] header = new string[]
		{
			"sce_master_id",
			sceMasterId
		};
		// The reply arrives in receiveData under STEndScene.
		csGameManager.NetMgr.SendPacket(header, csNetManager.Url_Type.STEndScene, base.gameObject, new Func<csNetManager.Url_Type, string, bool>(this.receiveData));
	}

	private void sendGetStageStatus(string seasonId)
	{
		csGameManager csGameManager = C.GM();
		string[] header = new string[]
		{
			"season_id",
			seasonId
		};
		csGameManager.NetMgr.SendPacket(header, csNetManager.Url_Type.MyGetSeasonStageState, base.gameObject, new Func<csNetManager.Url_Type, string, bool>(this.receiveData));
	}

	/// <summary>
	/// Returns false only for an empty reply; a failed result check still returns true without
	/// acting.
	/// </summary>
	private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		if (jsonStr == null || jsonStr.Equals(string.Empty))
		{
			return false;
		}
		JSONObject jSONObject = new JSONObject(jsonStr);
		if (jsoUtil.jsoResultCheck(jSONObject))
		{
			csNetManager.Url_Type url_Type = type;
			if (url_Type != csNetManager.Url_Type.MyGetSeasonStageState)
			{
				if (url_Type == csNetManager.Url_Type.STEndScene)
				{
					csGameManager csGameManager = C.GM();
					// HP, both recovery times, scenario info and coins are refreshed from the
					// end-scene reply before the stage-state request goes out.
					int hP = jsoUtil.jsoIntRead(jSONObject, "res_data", "hp");
					csGameManager.GameInfo.StatusInfo.HP = hP;
					string nextHPRecoveryDateTime = jsoUtil.jsoStringRead(jSONObject, "res_data", "ticket_update_time");
					csGameManager.GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHPRecoveryDateTime;
					string fullHPRecoveryDateTime = jsoUtil.jsoStringRead(jSONObject, "res_data", "ticket_update_max_time");
					csGameManager.GameInfo.StatusInfo.FullHPRecoveryDateTime = fullHPRecoveryDateTime;
					csGameManager.jsoParsingSenarioDefaultInfo(jSONObject);
					csGameManager.parsingCoin(jSONObject);
					// Takes the first two characters of the forced stage id as the season id; a
					// stage id shorter than two characters makes Substring throw.
					string seasonId = this._forceSelectStageId.Substring(0, "00".Length);
					this.sendGetStageStatus(seasonId);
				}
			}
			else
			{
				// Server states keyed by stage id; a duplicate id in the reply would make Add
				// throw.
				Dictionary<string, ThiefStageData> dictionary = new Dictionary<string, ThiefStageData>();
				int num = jsoUtil.jsoIntRead(jSONObject, "res_data", "stage_list_cnt");
				for (int i = 0; i < num; i++)
				{
					string stageId = jsoUtil.jsoStringRead(jSONObject, "res_data", "stage_list", i, "sce_stage_id");
					string sceMasterId = jsoUtil.jsoStringRead(jSONObject, "res_data", "stage_list", i, "sce_master_id");
					string stageStatus = jsoUtil.jsoStringRead(jSONObject, "res_data", "stage_list", i, "stage_status");
					string edType = jsoUtil.jsoStringRead(jSONObject, "res_data", "stage_list", i, "ed_type");
					string nextType = jsoUtil.jsoStringRead(jSONObject, "res_data", "stage_list", i, "next_type");
					int consumeCoin = jsoUtil.jsoIntRead(jSONObject, "res_data", "stage_list", i, "consumed_coin");
					string openStageId = jsoUtil.jsoStringRead(jSONObject, "res_data", "stage_list", i, "open_stage_id");
					string isPurchased = jsoUtil.jsoStringRead(jSONObject, "res_data", "stage_list", i, "is_purchased");
					int playCnt = jsoUtil.jsoIntRead(jSONObject, "res_data", "stage_list", i, "play_count");
					string liarResult = jsoUtil.jsoStringRead(jSONObject, "res_data", "stage_list", i, "liar_result");
					string targetId = jsoUtil.jsoStringRead(jSONObject, "res_data", "stage_list", i, "target_id");
					string progressStr = jsoUtil.jsoStringRead(jSONObject, "res_data", "stage_list", i, "progress");
					ThiefStageData value = new ThiefStageData(stageId, sceMasterId, stageStatus, edType, nextType, consumeCoin, openStageId, isPurchased, playCnt, liarResult, targetId, false, progressStr);
					dictionary.Add(stageId, value);
				}
				// The local season list is the base; each entry found in the reply gets its server
				// status merged in, and the rest stay as they are.
				this._listData = C.GM().StrMgr.SceStage.getThiefStageDataWithStageSameSeason(this._forceSelectStageId);
				using (List<ThiefStageData>.Enumerator enumerator = this._listData.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ThiefStageData current = enumerator.Current;
						if (dictionary.ContainsKey(current.StageId))
						{
							current.mergeStageStatus(dictionary[current.StageId]);
						}
					}
				}
				// Re-entered now that _listData is set, so the slots fill and the show animation
				// plays.
				this.startProc();
			}
		}
		return true;
	}
}
