using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 스토리 대화로그 팝업
/// </summary>

public class csStoryHistoryPopup : csPopupComponentBase 
{
	/// <summary>
	/// 팝업이 닫힐 때 발생 이벤트
	/// </summary>
	public delegate void PopupClose();
	public event PopupClose evPopupClose = null;

	/// <summary>
	/// 스토리 대화로그 팝업에 색상을 넣을때 종류 선택 옵션
	/// </summary>
	public enum ColorTypes
	{
		/// <summary>
		/// 이름(캐릭터)에만 색상을 넣는다.
		/// </summary>
		Name,
		
		/// <summary>
		/// 내용(캐릭터가 하는 대사)에만 색상을 넣는다.
		/// </summary>
		Content,
		
		/// <summary>
		/// 이름과 내용(캐릭터와 대사) 둘다 색상을 넣는다.
		/// </summary>
		NameAndContent
	}

	// 타이틀 
	[SerializeField]
	private UILabel _labelTitle = null;

	// 대화 로그
	[SerializeField]
	private UILabel _labelHistory = null;

	// 스크롤뷰
	[SerializeField]
	private UIScrollView _scrollView = null;

	/// <summary>
	/// 스토리 대화로그 팝업 보여주기
	/// </summary>
	/// <param name="row">스토리 현재 시점 row</param>
	/// <param name="listStoryData">스토리 csv 정보</param>
	/// <param name="listSelectData">선택지 csv 정보</param>
	/// <param name="saveManager">저장 데이터</param>
	/// <param name="colorType">이름 색상을 넣을지 말지 선택</param>
	public static csStoryHistoryPopup showPopup (csStory.RowData row, List<SceneData> listStoryData, List<SelectData> listSelectData,
		                                         csStorySaveManager saveManager, ColorTypes colorType)
	{
		GameObject gmPopup = getPopup();
		// Init runs here, straight after the instance is created, so the label text is built
		// before Start.
		if (null != gmPopup)
		{
			csStoryHistoryPopup popup = gmPopup.GetComponent<csStoryHistoryPopup>();
			popup.Init(row, listStoryData, listSelectData, saveManager, colorType);
		}
		// When getPopup returns null this line throws, because GetComponent is called on the null
		// reference outside the check.
		return gmPopup.GetComponent<csStoryHistoryPopup>();
	}

	/// <summary>
	/// 팝업 함수
	/// </summary>
	private static GameObject getPopup ()
	{
		GameObject mainRoot = GameObject.FindWithTag("MainRoot");
		string path = "Project/Thief/Prefabs/Story/StoryHistoryPopup";
		return createInstance(mainRoot, path, -300.0f);
	}
	
	protected override void Start () 
	{
		base.Start();

		UIPanel _panelScroll = this._scrollView.gameObject.GetComponent<UIPanel>();
		if (null != _panelScroll)
		{
			UIPanel _panel = this.gameObject.GetComponent<UIPanel>();
			_panelScroll.depth = _panel.depth + 1;
		}

		_scrollView.ResetPosition();
		// After the reset, the view is moved by one panel height to shift the visible part of the
		// long single label.
		_scrollView.MoveRelative(new Vector3(0.0f, _scrollView.panel.height));
	}

	private ColorTypes _colorType;

	/// <summary>
	///  스토리에 있는 정보 바탕으로 스토리 대화로그에 띄워줄 font 생성
	/// </summary>
	/// <param name="row">스토리 현재 시점 row</param>
	/// <param name="listStoryData">스토리 csv 정보</param>
	/// <param name="listSelectData">선택지 csv 정보</param>
	/// <param name="saveManager">저장 데이터</param>
	/// <param name="colorType">이름 색상을 넣을지 말지 선택</param>
	public void Init(csStory.RowData row, List<SceneData> listStoryData, List<SelectData> listSelectData,
		             csStorySaveManager saveManager, ColorTypes colorType)
	{
		// Pages with these codes are choice rows and add the chosen option's line instead of
		// dialogue.
		string[] selectSceneList = { "S", "SD", "SR", "SS" };
		_colorType = colorType;

		// The whole log is a single string, opened by the converter's header and closed by its
		// footer before decoding.
		string history = csStoryHistoryConverter.HistoryInit();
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
				SelectData select = listSelectData.Find(item => (item.localId.Equals(data.action_id) &&
																 item.link.Equals(link)));
				// When no saved choice matches, select is null and no line is added.
				if (null != select)
					history += csStoryHistoryConverter.MakeSelectLine(select);
			}
			else
			{
				if (data.page.Equals("DG"))
				{
					//일단 DG 나오면 연출컷이 나오는게 아니라 질문지가 나옴
					csStory.RowData.setJumpedIndex(ref i, saveManager, data, listStoryData);
					// The continue skips the closing setJumpedIndex call, so a DG row advances the
					// index only once.
					continue;
				}
				
				string charNo = listStoryData[i].u_char_no.ToString();
				// With no character number, image number 100 maps the row to character 100 for the
				// name and colour lookups.
				if (string.IsNullOrEmpty(charNo) || listStoryData[i].u_char_no <= 0)
				{
					if (listStoryData[i].u_img_no == 100)
					{
						charNo = 100.ToString();
					}
				}
				
				string name = GM.StrMgr.CharInfo.getName(charNo);
				string comment = listStoryData[i].content;
				
				string colorByName = GM.StrMgr.CharInfo.getColor(charNo);
				// 이름 넣을 자리(이름에 색상이 없으면 null로 반환)
				history += csStoryHistoryConverter.MakeLine(name, comment, colorByName, _colorType);
			}

			// May move i forward past rows the saved progress skipped, leaving them out of the
			// log.
			csStory.RowData.setJumpedIndex(ref i, saveManager, data, listStoryData);
		}
		
		// 특수문자 제거
		history += csStoryHistoryConverter.HistoryFooter();
		// Decoding runs once on the finished text, after the footer has been added.
		history = csStoryHistoryConverter.DecodeHistory(history);
		_labelHistory.text = history;
	}

	/// <summary>
	/// 닫기 버튼 호출내용
	/// </summary>
	public void OnClose ()
	{
		if (null != evPopupClose)
		{
			evPopupClose();
		}
		this.OnBack();
	}
}
