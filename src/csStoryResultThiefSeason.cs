/*
 * Result screen after a season stage is cleared, which can offer side stages as touchable items
 * before the player moves on. Init must supply the data before Start runs. Start picks the
 * first-time or default buttons. It then either fades in and lays out the side items or, with
 * nothing to show, hides the panel and moves on at once. _isEnableNext blocks every button while a
 * fade runs. Each exit fades out, then calls the matching callback.
 */
using UnityEngine;
using System.Collections;

// Project/Thief/Scene/StageResult/StoryResult_Thief_Season
public class csStoryResultThiefSeason : csStoryResultBase
{
	[SerializeField] private	Transform[]							_positions;

	public delegate void MoveNextStory();
	public MoveNextStory					evNextStory = null;
	public delegate void MoveStoryMap();
	public MoveStoryMap					evStoryMap = null;
	public delegate void MoveSideMap(ThiefStageData data);
	public MoveSideMap					evSideMap = null;

	[SerializeField]
	private	csStoryResultThiefSideItem[]		_items;
	[SerializeField]
	private	GameObject							_objectBtnDefault;
	[SerializeField]
	private	GameObject							_objectBtnFirstTime;

	private csStoryResultSwapData.Thief		_data = null;
	private bool							_isEnableNext = false;


	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	protected override void Start()
	{
		base.Start();

		if (this._data.IsFirstResult) {
			this._objectBtnFirstTime.SetActive(true);
			this._objectBtnDefault.SetActive(false);
		}
		else {
			this._objectBtnFirstTime.SetActive(false);
			this._objectBtnDefault.SetActive(true);
		}

		// Side items appear only when ClearCount is exactly 1 and the list is not empty.
		if (this._data.ClearCount == 1 && this._data.ListStageData.Count > 0) {

			StartCoroutine(show());

			// The layout is picked by item count. With 5 stages and 3 items, ListCnt is 3 and
			// children 0 to 2 of _positions[2] place the items.
			int ListCnt = this._data.ListStageData.Count;
			if (ListCnt > this._items.Length) {
				ListCnt = this._items.Length;
			}

			Transform parentTr = this._positions[ListCnt - 1];

			for (int i = 0; i < ListCnt; ++i) {
				Transform tr = parentTr.GetChild(i);

				this._items[i].gameObject.SetActive(true);
				this._items[i].transform.position = tr.position;
				this._items[i].setData(this._data.ListStageData[i]);
				this._items[i].evToushItem = new csStoryResultThiefSideItem.TouchSideItem(evTouchSideItem);
			}

			for (int i = ListCnt; i < this._items.Length; ++i) {
				this._items[i].gameObject.SetActive(false);
			}
		}
		else {
			UIPanel p = gameObject.GetComponent<UIPanel>();
			p.alpha = 0;

			// Set first because OnMoveNextStory ignores calls while it is false.
			this._isEnableNext = true;
			OnMoveNextStory(); // 無ければ次に行くように
		}
	}

	public override void Init(csStoryResultSwapData data)
	{
		base.Init(data);

		this._data = data.ThiefData;
	}

	public void OnMoveNextStory()
	{
		if (!this._isEnableNext) {
			return;
		}

		StartCoroutine(hideNext());
	}

	public void OnMoveStoryMap()
	{
		if (!this._isEnableNext) {
			return;
		}

		StartCoroutine(hideMap());
	}

	private void evTouchSideItem(ThiefStageData data)
	{
		if (!this._isEnableNext) {
			return;
		}

		StartCoroutine(hideSide(data));
	}

	private IEnumerator show()
	{
		UIPanel p = gameObject.GetComponent<UIPanel>();
		float alpha = 0;
		while (alpha < 1f) {
			// Rises by 3 per second, so the fade in takes about a third of a second, and input
			// unlocks only after it.
			alpha += (3 * Time.deltaTime);

			p.alpha = alpha;
			yield return null;
		}
		p.alpha = 1;

		this._isEnableNext = true;
	}

	private IEnumerator hideSide(ThiefStageData data)
	{
		yield return StartCoroutine(hide());

		if (evSideMap != null) {
			evSideMap(data);
		}
	}

	private IEnumerator hideMap()
	{
		yield return StartCoroutine(hide());

		if (evStoryMap != null) {
			evStoryMap();
		}
	}

	/// <summary>
	/// Only this exit also calls OnBack, after its callback.
	/// </summary>
	private IEnumerator hideNext()
	{
		yield return StartCoroutine(hide());

		if (evNextStory != null) {
			evNextStory();
		}

		// back掲示板
		this.OnBack();
	}

	private IEnumerator hide()
	{
		// Cleared before fading out so no second exit can start during the fade.
		this._isEnableNext = false;

		UIPanel p = gameObject.GetComponent<UIPanel>();
		float alpha = p.alpha;
		while (alpha > 0) {
			alpha -= (3 * Time.deltaTime);

			p.alpha = alpha;
			yield return null;
		}
		p.alpha = 0;
	}
}
