using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 1건당 1개의 문자를 출력하는 방식으로 수정한 스토리 대화로그 팝업
/// </summary>

public class csStoryHistory2Popup : csPopupComponentBase 
{
	/// <summary>
	/// 팝업이 닫힐 때 발생 이벤트
	/// </summary>
	public delegate void PopupClose();
	public event PopupClose evPopupClose = null;

	// 메세지 프리펩
	[SerializeField]
	private GameObject _prefabMessage = null;

	// 메세지 프리펩
	[SerializeField]
	private GameObject _prefabOnlyMessage = null;

	// 스크롤뷰
	[SerializeField]
	private UIScrollView _scrollView = null;

	// 그리드
	[SerializeField]
	private csUIGrid _grid = null;

	// 스토리 정보
	private csStory.RowData row = null;
	private List<SceneData> listStoryData = null;
	private List<SelectData> listSelectData = null;
	private csStorySaveManager saveManager = null;
	private csStoryHistoryPopup.ColorTypes colorType;

	/// <summary>
	///  스토리 대화로그 팝업 보여주기
	/// </summary>
	/// <param name="row">스토리 현재 시점 row</param>
	/// <param name="listStoryData">스토리 csv 정보</param>
	/// <param name="listSelectData">선택지 csv 정보</param>
	/// <param name="saveManager">저장 데이터</param>
	/// <param name="colorType">이름 색상을 넣을지 말지 선택</param>
	public static csStoryHistory2Popup showPopup (csStory.RowData row, List<SceneData> listStoryData, List<SelectData> listSelectData,
												  csStorySaveManager saveManager, csStoryHistoryPopup.ColorTypes colorType)
	{
		// Init is deferred to Start, so the fields set here are only stored; no log rows exist
		// until Unity runs Start on the new instance.
		GameObject gmPopup = getPopup();
		if (null != gmPopup)
		{
			csStoryHistory2Popup popup = gmPopup.GetComponent<csStoryHistory2Popup>();
			popup.row = row;
			popup.listStoryData = listStoryData;
			popup.listSelectData = listSelectData;
			popup.saveManager = saveManager;
			popup.colorType = colorType;
		}
		// When getPopup returns null this line throws, because GetComponent is called on the null
		// reference outside the check.
		return gmPopup.GetComponent<csStoryHistory2Popup>();
	}

	/// <summary>
	/// 팝업 함수
	/// </summary>
	private static GameObject getPopup ()
	{
		GameObject mainRoot = GameObject.FindWithTag("MainRoot");
		string path = "Project/Thief/Prefabs/Story/StoryHistory2Popup";
		return createInstance(mainRoot, path, -300.0f);
	}

	protected override void Start () 
	{
		base.Start();
		// Init runs before the reposition below so the grid already holds every log row when it is
		// laid out.
		this.Init(row, listStoryData, listSelectData, saveManager, colorType);

		UIPanel _panelScroll = this._scrollView.gameObject.GetComponent<UIPanel>();
		if (null != _panelScroll)
		{
			UIPanel _panel = this.gameObject.GetComponent<UIPanel>();
			// The scroll panel is placed one depth above the popup panel so the log draws over the
			// popup background.
			_panelScroll.depth = _panel.depth + 1;
		}

		// 여기서 reposition을 명확하게 정렬시키지만 않으면
		// 그리드 사이즈가 커질 때마다 스크롤되는 UICenter 동작의 핵심 원인임

		_grid.Reposition();
		// Reposition must run before ResetPosition; the scroll bounds are measured from the
		// laid-out grid.
		_scrollView.ResetPosition();
	}
	
	private csStoryHistoryPopup.ColorTypes _colorType;

	/// <summary>
	///  스토리에 있는 정보 바탕으로 대화로그에 표시할 인스턴스 생성
	/// </summary>
	/// <param name="row">스토리 현재 시점 row</param>
	/// <param name="listStoryData">스토리 csv 정보</param>
	/// <param name="listSelectData">선택지 csv 정보</param>
	/// <param name="saveManager">저장 데이터</param>
	/// <param name="colorType">이름 색상을 넣을지 말지 선택</param>
	public void Init(csStory.RowData row, List<SceneData> listStoryData, List<SelectData> listSelectData,
		             csStorySaveManager saveManager, csStoryHistoryPopup.ColorTypes colorType)
	{
		// Pages with these codes are choice rows; they show the option the player picked instead
		// of a spoken line.
		string[] selectSceneList = { "S", "SD", "SR", "SS" };
		_colorType = colorType;

		// Only rows before the current story position are listed, so the log never reveals lines
		// not yet played.
		for (int i = 0; i < row.CurrentIndex; ++i)
		{
			SceneData data = listStoryData[i];
			int findIndex = System.Array.FindIndex<string>(selectSceneList, page =>
				{
					return (page == data.page);
				}
			);

			if (findIndex >= 0)
			{
				string link = saveManager.getOldSelectedLink(data.action_id);
				// The picked option is matched on both the action id and the link saved for that
				// action; with no saved choice Find can return null.
				SelectData select = listSelectData.Find(item => (item.localId.Equals(data.action_id) &&
																 item.link.Equals(link)));
				string lineSelect = (null != select) ? csStoryHistoryConverter.MakeSelectLine(select) : null;

				// 선택한 선택지가 없을때는 nullreference 나오니까 그때 예외처리 넣어놄 둠
				if (!string.IsNullOrEmpty(lineSelect))
				{
					GameObject gm = Instantiate(_prefabOnlyMessage) as GameObject;
					csStoryHistoryItemBase messageLine = gm.GetComponent<csStoryHistoryItemBase>();
					messageLine.setData(string.Empty, lineSelect);
					// Grid 중심으로 잡힙니다 중심 잡아야합니다 좀
					_grid.AddChild(messageLine.transform);
					messageLine.transform.localPosition = Vector3.zero;
					messageLine.transform.localScale = Vector3.one;
				}
			}
			else
			{
				if (data.page.Equals("DG"))
				{
					//일단 DG 나오면 연출컷이 나오는게 아니라 질문지가 나옴
					csStory.RowData.setJumpedIndex(ref i, saveManager, data, listStoryData);
					// The continue skips the setJumpedIndex call at the end of the loop, so the
					// index is advanced only once for a DG row.
					continue;
				}

				string charNo = listStoryData[i].u_char_no.ToString();
				// A row with no character number but image number 100 is looked up as character
				// 100, which gives it a name and colour.
				if (string.IsNullOrEmpty(charNo) || listStoryData[i].u_char_no <= 0)
				{
					if (listStoryData[i].u_img_no == 100)
					{
						charNo = 100.ToString();
					}
				}

				string name = GM.StrMgr.CharInfo.getName(charNo);
				string comment = listStoryData[i].content;
				string animation = listStoryData[i].animation;

				string colorByName = GM.StrMgr.CharInfo.getColor(charNo);

				// 이름하고 내용을 상수화해서 출력하는 부분
				name = csStoryHistoryConverter.MakeName(name, colorByName, _colorType);
				comment = csStoryHistoryConverter.MakeContent(animation, comment, colorByName, _colorType);

				// 내용을 생성해서 전달하는 부분
				csStoryHistoryItemBase messageLine = null;

				// An empty name with text makes a narration row from the message-only prefab; an
				// empty comment creates no row at all.
				if (string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(comment))
				{
					// 나레이션
					GameObject gm = Instantiate(_prefabOnlyMessage) as GameObject;
					messageLine = gm.GetComponent<csStoryHistoryItemBase>();
				}
				else if (!string.IsNullOrEmpty(comment))
				{
					// 대사
					GameObject gm = Instantiate(_prefabMessage) as GameObject;
					messageLine = gm.GetComponent<csStoryHistoryItemBase>();
				}

				if (null != messageLine)
				{
					messageLine.setData(name, comment);
					messageLine.transform.parent = this._grid.transform;

					// Grid 중심으로 잡힙니다 중심 잡아야합니다 좀
					_grid.AddChild(messageLine.transform);
					messageLine.transform.localPosition = Vector3.zero;
					messageLine.transform.localScale = Vector3.one;
				}
			}

			// setJumpedIndex may move i forward past rows the saved progress skipped, so those
			// rows are left out of the log.
			csStory.RowData.setJumpedIndex(ref i, saveManager, data, listStoryData);
		}
	}

	/// <summary>
	/// 닫기 버튼 이벤트 처리
	/// </summary>
	public void OnClose ()
	{
		// Subscribers are notified before OnBack, while the popup still exists.
		if (null != evPopupClose)
		{
			evPopupClose();
		}
		this.OnBack();
	}
}
