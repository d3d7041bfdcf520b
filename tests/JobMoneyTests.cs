using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The money title's story as a player meets it (the host's title "Money"): a stage of the map and its start point,
// the ready page, the money scenes from the money server (its doubts decide the route), the route's end told to the
// server (STEndRoute) and its result (an advice view, or the map page for a good main end), the top page's tap to
// start for a returning player, and the story's menu.
public class JobMoneyTests : GameTest
{

	// A new player starts Case 1 from the map; the doubts answered decide the route's end, whose result shows the
	// advice of its kind (dobon, or good/normal), and the advice goes on to the ready page of the scene the server
	// gives back: the dobon point, or the stage's start.
	[Theory]
	[InlineData("OnSelect02", "", "csStoryResultMoneyDobonAdvice", "Never pay a debt that is not yours.", StoryInfoMoney.MoneyNoMapStatus.DobonPoint)]
	[InlineData("OnSelect01", "OnSelect02", "csStoryResultMoneyGoodNormalAdvice", "A debt is paid by the one who owes it.", StoryInfoMoney.MoneyNoMapStatus.Normal)]
	public void NewPlayerPlaysCase1ToItsAdvice(string first, string second, string advice, string text, StoryInfoMoney.MoneyNoMapStatus status)
	{
		StartCase1();
		Answer(first);
		if (second != "") Answer(second);
		Until(() => Application.loadedLevelName == "StoryResult", Tap);
		SsSprite ending = Object.FindObjectOfType<csStoryResultMoneyPage>().transform.Find("_spriteAniEnding").GetComponent<SsSprite>();
		Until(() => GameObject.Find("_objBtn") != null);	// shown once the advice is typed
		Assert.NotNull(ending.Animation);	// the end's animation from its bundle, played before the advice

		csStoryResultMoneyAdviceBase view = Object.FindObjectOfType<csStoryResultMoneyAdviceBase>();
		Assert.Equal(advice, view.GetType().Name);
		Assert.Equal(text, view.GetComponentInChildren<TypeEffect>().GetComponent<UILabel>().text);
		Program.Command("tap _objBtn");
		Until(() => Object.FindObjectOfType<csReadyStoryMoneyPage>() != null);
		Assert.Equal("01_01_01_01_01", C.GM().GameInfo.CurrentStoryInfo.SceMasterId);
		Assert.Equal(status, C.GM().GameInfo.getCurrentStoryInfo<StoryInfoMoney>().NoMapStatus);
		NoException();
	}

	// Both doubts answered right lead to the good main end: its result goes back to the map page, whose stage page
	// holds Case 1 and whose dobon list names the stage's dobon scene.
	[Fact]
	public void NewPlayersGoodMainEndGoesBackToTheMapPageWithItsDobonList()
	{
		StartCase1();
		Answer("OnSelect01");
		Answer("OnSelect01");
		Until(() => Object.FindObjectOfType<csStoryMapMoneyMapPage>() != null, Tap);
		Until(() => Object.FindObjectOfType<csStoryMapMoneyStage>().Panel.alpha == 0);	// the server's map state shown: the season page only
		Assert.Equal(StoryInfoMoney.MoneyNoMapStatus.GMClear, C.GM().GameInfo.getCurrentStoryInfo<StoryInfoMoney>().NoMapStatus);

		Program.Command("call csStoryMapMoneySeason.NextPage");
		Until(() => Object.FindObjectsOfType<csStoryMapMoneyStageItem>().Length == 2);
		Assert.Contains(Object.FindObjectsOfType<csStoryMapMoneyStageItem>(), i => i.CurrentData.Title == "Case 1" && !i.CurrentData.IsLock);
		Until(() => !Object.FindObjectOfType<csStoryMapMoneyStage>().IsAnimating);
		Program.Command("call csStoryMapMoneyStage.OnDobonList");
		Until(() => Object.FindObjectOfType<csStoryMapMoneyDobonListItem>() != null);
		Assert.Equal(new[] { "01_01_01_99_01" }, Object.FindObjectsOfType<csStoryMapMoneyDobonListItem>().Select(i => i.CurrentData.sceMasterId));
		NoException();
	}

	// The top page's map button shows the stages of the season from the master tables and the server's map state,
	// only the stage reached open; a locked stage is refused as the map refuses it: no start-point popup.
	[Fact]
	public void ALockedStageOpensNoStartPoint()
	{
		ToMap();
		var stages = Object.FindObjectsOfType<csStoryMapMoneyStageItem>().Select(i => i.CurrentData).OrderBy(d => d.StageID).ToList();
		Assert.Equal(new[] { "Case 1", "Case 2" }, stages.Select(d => d.Title));
		Assert.Equal(new[] { false, true }, stages.Select(d => d.IsLock));
		Assert.Equal("01_01_01_01_01", C.GM().GameInfo.CurrentStoryInfo.SceMasterId);
		Assert.Equal(StoryInfoMoney.MoneyNoMapStatus.Normal, C.GM().GameInfo.getCurrentStoryInfo<StoryInfoMoney>().NoMapStatus);
		Object.FindObjectsOfType<csStoryMapMoneyStageItem>().Single(i => i.CurrentData.Title == "Case 2").OnItemSelect();
		Program.Frames(2);
		Assert.Null(Object.FindObjectOfType<csStoryMapMoneySelectStartPointPopup>());
		Object.FindObjectsOfType<csStoryMapMoneyStageItem>().Single(i => i.CurrentData.Title == "Case 1").OnItemSelect();
		Program.Frames(2);
		Assert.NotNull(Object.FindObjectOfType<csStoryMapMoneySelectStartPointPopup>());
		NoException();
	}

	// A returning player (the first scene read last time) starts from the top page's tap to start: the popup of the
	// route point reached, its continue, the ready page of the next scene, and on into it.
	[Fact]
	public void ReturningPlayerStartsFromTheTopPage()
	{
		StartCase1();
		Answer("OnSelect01");
		Until(() => Story().GetStoryDatas<csStoryDatas>().SceneMasterId == "01_01_01_01_02", Tap);
		EngineLoop.Reset();
		_server.Stop();

		_server = Program.Start(_dir, "Money");
		Until(TapToStart);
		Program.Command("tap _buttonTapToStart");
		Until(() => Object.FindObjectOfType<csTopMoneySelectStartPointPopup>() != null);	// on the way along the route
		Assert.Equal(StoryInfoMoney.MoneyNoMapStatus.RoutePoint, C.GM().GameInfo.getCurrentStoryInfo<StoryInfoMoney>().NoMapStatus);
		Program.Command("call csTopMoneySelectStartPointPopup.OnRetry");
		Until(() => Object.FindObjectOfType<csReadyStoryMoneyPage>() != null);
		Until(() => GameObject.Find("_contents") != null);
		Program.Command("tap _objBtn");
		Until(() => Story() != null && Story().Row.Idx == 1, Tap);
		Assert.Equal("01_01_01_01_02", Story().GetStoryDatas<csStoryDatas>().SceneMasterId);
		NoException();
	}

	// Inside a money story, the menu opens the character information (persons, a profile) and the history (the rows
	// read so far: a speaker's name and line, a line alone), and each closes back to the story.
	[Fact]
	public void MoneyStorysMenuOpensCharacterInformationAndHistory()
	{
		StartCase1();
		Until(() => Story().Row.Idx == 2, Tap);
		csStoryMenuMoney menu = Object.FindObjectOfType<csStoryMenuMoney>();
		Program.Command("call csStoryMenuMoney.OnOpenClose");
		Program.Frames(20);
		Program.Command("call csStoryMenuMoney.OnCharInfo");
		Until(() => Object.FindObjectOfType<csInformationPage>() != null);
		Until(() => Object.FindObjectsOfType<csInformationPersonItem>().Any(i => i.IsClear && i.gameObject.activeInHierarchy));	// shown once the server tells the stages cleared
		Program.Command("tap Person1");
		Until(() => Object.FindObjectOfType<csInformationPersonList>() != null);
		UILabel profile = Object.FindObjectOfType<csInformationPersonList>().transform.Find("_labelProfile").GetComponent<UILabel>();
		Until(() => profile.text != "");
		Assert.Equal("Nobody knows who the thief is.", profile.text);
		Until(() => Object.FindObjectsOfType<csInformationPersonListItem>().Length == 1);	// the side story of the person (01_02_01)
		Program.Command("call csInformationPersonList.OnClose");
		Until(() => Object.FindObjectOfType<csInformationPersonList>() == null);
		Program.Command("call csInformationPage.OnClose");
		Until(() => Object.FindObjectOfType<csInformationPage>() == null && !menu.IsOpen);

		Program.Command("call csStoryMenuMoney.OnOpenClose");
		Program.Frames(20);
		Program.Command("call csStoryMenuMoney.OnHistory");
		Until(() => Object.FindObjectOfType<csStoryHistory2Popup>() != null);
		Program.Frames(2);	// its rows made at its start, their names written at theirs
		Assert.Equal(new[] { ":A letter arrived without a stamp.", "[FFFFFF]Detective[-]:The lost painting would be returned, it said, once its price was paid by Friday." },
			Object.FindObjectsOfType<csStoryHistoryItemBase>().Select(r => r.transform.Find("_labelName").GetComponent<UILabel>().text + ":" + r.transform.Find("_labelContent").GetComponent<UILabel>().text));
		Program.Command("call csStoryHistory2Popup.OnClose");
		Until(() => Object.FindObjectOfType<csStoryHistory2Popup>() == null && !menu.IsOpen);
		Tap();
		Until(() => Story().Row.Idx == 3);
		NoException();
	}

	// --- the way there, as a new player goes ---

	// The terms and the login, the top page's map button, the money map built.
	void ToMap()
	{
		_server = Program.Start(_dir, "Money");
		Terms();
		Until(TapToStart);
		Program.Command("call csTopMoneyTopPage.OnMap");
		Until(() => Object.FindObjectsOfType<csStoryMapMoneyStageItem>().Length == 2);
	}

	// From the map, Case 1's start point, its ready page and its start, into the story's first row (the tutorial's
	// rows read first).
	void StartCase1()
	{
		ToMap();
		Object.FindObjectsOfType<csStoryMapMoneyStageItem>().Single(i => i.CurrentData.Title == "Case 1").OnItemSelect();
		Until(() => GameObject.Find("_objectButtonStart") != null);
		Program.Command("tap _objectButtonStart");
		Until(() => Object.FindObjectOfType<csReadyStoryMoneyPage>() != null && GameObject.Find("_contents") != null);
		Program.Command("tap _objBtn");
		Until(() => Story() != null && Story().Row.Idx == 1, Tap);
	}

	// The next doubt of the scenes reached, answered.
	void Answer(string answer)
	{
		Until(() => Story() != null && Story().Row.Page == csStory.PageType.SELECT_DOUBT && Object.FindObjectOfType<csSelectThiefDoubt>() != null, Tap);
		Program.Frames(20);	// the question's show animation
		Program.Command("call csSelectThiefDoubt." + answer);
		Until(() => Story().Row.Page != csStory.PageType.SELECT_DOUBT);
	}
}
