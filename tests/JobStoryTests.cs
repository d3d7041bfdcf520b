using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The thief story as the player meets it: the story map's chapters and a chapter's play button, the scene fetched
// from the server (STGetScenario) and played row by row (the text typed out, a choice, the end), the scene's end told
// to the server (STEndScene), and a season's end with its result page, back to the map.
public class JobStoryTests : GameTest
{
	// A returning player's map holds the main chapters of the master table, centred on the server's focus; the
	// centred chapter's play button loads the player's next scene of it and plays it.
	[Fact]
	public void ReturningPlayerPlaysTheMapsChapter()
	{
		_dir = GameRun.ReturningPlayerDir();
		_server = GameRun.StartAtStoryMap(_dir);
		var chapters = Object.FindObjectsOfType<csStoryMapThiefViaCoverFlowItem>().OrderBy(c => c.index).ToList();
		Assert.Equal(new[] { "01_01_01", "01_01_02" }, chapters.Select(c => c.StageData.StageId));
		GameRun.Until(() => Object.FindObjectOfType<csCenterOnChildScale>().centeredObject != null);
		csStoryMapThiefViaCoverFlowItem centre = Object.FindObjectOfType<csCenterOnChildScale>().centeredObject.GetComponent<csStoryMapThiefViaCoverFlowItem>();
		Assert.Same(chapters[0], centre);

		centre._playBtn._button.SendMessage("OnClick");	// the player's tap on it
		GameRun.Until(() => Story() != null && Story().Row.Idx == 1);

		Assert.Equal("01_01_01_01_02", Story().GetStoryDatas<csStoryDatas>().SceneMasterId);
		Assert.Equal("The gallery is quiet before opening time.", Story().Row.Content);
		CoinsAndHpAgree(199, 5);	// 100 and the login draw's 100, less the scene's consumed_hp (1) paid in coins
		NoException();
	}

	// A new player goes from the map straight into the first scene: its tutorial, its rows typed out, its choice
	// (the answer's link decides the next row), its end told to the server, and on into the next scene.
	[Fact]
	public void NewPlayerPlaysTheFirstSceneWithItsChoice()
	{
		_server = Program.Start(_dir);
		Terms();
		GameRun.Until(() => Object.FindObjectOfType<csTutorial>() != null);
		Until(() => Typing("A letter arrived without a stamp.") != null, Tap);	// the tutorial's rows, then the story's first
		TypeEffect typing = Typing("A letter arrived without a stamp.");
		Program.Frames(10);	// a third of a second: the row is partly typed
		string shown = typing.GetComponent<csUIVerticalLabel>().text;
		Assert.True(shown.Length > "[000000]A".Length && shown.Length < typing.mText.Length && typing.mText.StartsWith(shown), shown);
		GameRun.Until(() => typing.boolDon);
		Assert.Equal("[000000]A letter arrived without a stamp.", typing.GetComponent<csUIVerticalLabel>().text);

		Until(() => Story().isSelectNow, Tap);
		csSelectThiefNormal choice = Object.FindObjectOfType<csSelectThiefNormal>();
		Assert.Equal(new[] { "Do you answer the letter?", "Answer it", "Wait a day" },
			new[] { "_labelQuestion", "LabelSelect01", "LabelSelect02" }.Select(n => choice.transform.Find(n).GetComponent<UILabel>().text));
		Program.Frames(20);	// its show animation
		Program.Command("tap Select01");
		GameRun.Until(() => Story().Row.Idx == 4);
		Assert.Equal("You write back at once.", Story().Row.Content);

		Until(() => Story().GetStoryDatas<csStoryDatas>().SceneMasterId == "01_01_01_01_02", Tap);
		Assert.Contains("{\"sce_master_id\":\"01_01_01_01_01\",\"clear_flag\":\"Y\"", Post("STGetSceneList", "sce_stage_id", "01_01_01"));
		CoinsAndHpAgree(99, 5);	// the next scene's consumed_hp (1) paid in coins
		NoException();
	}

	// The season's last scene: its end opens the season's side story, which the result page shows; from there the
	// player goes back to the map, now a returning player's, with the chapter read.
	[Fact]
	public void SeasonEndShowsTheResultAndGoesBackToTheMap()
	{
		_server = Program.Start(_dir);
		Terms();
		GameRun.Until(() => Application.loadedLevelName == "LoadStory");
		Post("StaffJumpScene", "sce_master_id", "01_01_02_01_01");	// the staff move the player on to the season's end
		EngineLoop.Reset();
		_server.Stop();
		_server = Program.Start(_dir);	// the player comes back, into that scene
		GameRun.Until(() => Story() != null && Story().Row.Idx == 1);
		Assert.Equal("01_01_02_01_01", Story().GetStoryDatas<csStoryDatas>().SceneMasterId);

		Until(() => Object.FindObjectOfType<csStoryResultThiefSeason>() != null, Tap);
		GameRun.Until(() => Object.FindObjectsOfType<csStoryResultThiefSideItem>().Length == 1);	// the page shows the one it opened
		Assert.Equal(new[] { "Side Story 1" }, Object.FindObjectsOfType<csStoryResultThiefSideItem>().Select(i => i.transform.Find("_label").GetComponent<UILabel>().text));
		GameRun.Until(() => Object.FindObjectOfType<csStoryResultThiefSeason>().GetComponent<UIPanel>().alpha == 1);
		Program.Frames(2);	// its fade-in ends, and its buttons take taps
		Program.Command("tap BtnStoryMap");
		GameRun.Until(() => Application.loadedLevelName == "StoryMap" && Object.FindObjectOfType<csStoryMapThiefViaCoverFlowPage>() != null);
		if (csThiefStarLoginPopop.IsActive)
			GameRun.LoginDraw();
		GameRun.Until(() => Object.FindObjectOfType<csStoryMapThiefViaCoverFlowPage>().GetComponent<UIPanel>().alpha == 1);

		Assert.False(C.GM().GameInfo.UserInfo.IsFirstTimePlay);
		csStoryMapThiefViaCoverFlowItem last = Object.FindObjectsOfType<csStoryMapThiefViaCoverFlowItem>().Single(c => c.StageData.StageId == "01_01_02");
		Assert.Equal(ThiefStageData.StageStatus.read, last.StageData.Status);
		NoException();
	}

	// The story's type effect typing text (its frame's marks before it), if any.
	static TypeEffect Typing(string text)
	{
		return Object.FindObjectsOfType<TypeEffect>().FirstOrDefault(t => t.mText == "[000000]" + text);
	}

	// The client shows the coins and HP that the server holds.
	void CoinsAndHpAgree(int coins, int hp)
	{
		Assert.Equal(new[] { coins, hp }, new[] { C.GM().GameInfo.StatusInfo.Coin, C.GM().GameInfo.StatusInfo.HP });
		Assert.Contains("\"free_coin\":\"" + coins + "\",\"charge_coin\":\"0\",\"can_billing_coin\":\"0\",\"hp\":\"" + hp + "\"", Post("MyGetHp"));
	}
}
