using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Notices, options, help and the staff roll as a returning player meets them: the top page's notices, then from
// the story map the options popup and the help scene with its questions and its staff roll.
public class JobMenusTests : GameTest
{
	public JobMenusTests()
	{
		_dir = GameRun.ReturningPlayerDir();
	}

	// The top page shows the server's notices one popup at a time; OK on the last goes on to the map.
	[Fact]
	public void NoticesAreReadOneByOneBeforeTheMap()
	{
		EngineLoop.Reset();
		_server = Program.Start(_dir);
		var read = new List<string>();
		for (int i = 0; i < 2; i++)
		{
			GameRun.Until(() => GameRun.Popups().Length == 1);
			csPopup popup = GameRun.Popups()[0];
			read.Add(popup.lbTitle.GetComponent<UILabel>().text + ": " + popup.lbMessage.GetComponent<UILabel>().text);
			Assert.Equal("Login", Application.loadedLevelName);
			Program.Command("tap imgbtnOk");
		}
		GameRun.Until(() => Application.loadedLevelName == "StoryMap");

		Assert.Equal(new[] { "Welcome: Thank you for playing.", "A present: Please take one ticket." }, read);
		Assert.Equal("StoryMap", Application.loadedLevelName);
		NoException();
	}

	// The map's options popup: the BGM volume dragged and the vibration switched there come back at the next start.
	[Fact]
	public void OptionsChangedOnTheMapAreKeptAcrossARestart()
	{
		_server = GameRun.StartAtStoryMap(_dir);
		Program.Command("call csStoryMapThiefViaCoverFlowController.OnSetting");
		GameObject.Find("MutableOption01BGMSlider").GetComponent<csMutableOptionSlider>().Slider.value = 0.25f;
		Program.Command("tap MutableOption05VibeSwitch");
		Program.Command("call csThiefOptionPopup.OnClose");
		Program.Frames(10);
		Assert.Null(Object.FindObjectOfType<csThiefOptionPopup>());
		NoException();

		EngineLoop.Reset();
		_server.Stop();
		_server = Program.Start(_dir);
		Assert.Equal(0.25f, C.GM().GameInfo.Bgm);
		Assert.False(C.GM().GameInfo.Vibe);
	}

	// Help from the map: the questions tab lists the server's questions, which open their answers (one the coin
	// history); the inquiry form sends the player's message to the server and closes on its answer; back returns to the map.
	[Fact]
	public void HelpAnswersAndSendsAnInquiry()
	{
		_server = GameRun.StartAtStoryMap(_dir);
		Program.Command("call csStoryMapThiefViaCoverFlowController.OnHelp");
		GameRun.Until(() => Application.loadedLevelName == "Help");
		Program.Command("call csHelpPage.OnTabQuestion");
		GameRun.Until(() => GameObject.Find("HelpQuestionItem0001") != null);
		Program.Command("tap HelpQuestionItem0001");

		csPopup answer = GameRun.Popups().Single();
		Assert.Equal("How do I change device?", answer.lbTitle.GetComponent<UILabel>().text);
		Assert.Equal("Issue a transfer code on the old device and enter it on the new one.", answer.lbMessage.GetComponent<UILabel>().text);
		Program.Command("tap imgbtnOk");
		GameRun.Until(() => GameRun.Popups().Length == 0);
		Program.Command("tap HelpQuestionItem0002");	// its answer is the coin history
		GameRun.Until(() => Object.FindObjectOfType<csGemHistoryPopup>() != null);
		Program.Frames(1);
		Assert.Equal(C.GM().GameInfo.StatusInfo.Coin.ToString(), GameObject.Find("_labelGemCount").GetComponent<UILabel>().text);
		Program.Command("call csGemHistoryPopup.OnBack");

		Program.Command("call csHelpPage.OnInquire");
		GameObject.Find("InputEmail").GetComponent<UIInput>().value = "player@example.com";
		GameObject.Find("_inputContent").GetComponent<UIInput>().value = "The thief got away too fast.";
		Program.Command("call csWebInquiry.OnSend");
		GameRun.Until(() => GameRun.Popups().Length == 1);
		Assert.Equal("Your message has been sent.\nWe will reply as soon as we can.", GameRun.Popups()[0].lbMessage.GetComponent<UILabel>().text);
		Program.Command("tap imgbtnOk");
		GameRun.Until(() => Object.FindObjectOfType<csWebInquiry>() == null);

		Program.Command("call csHelpPage.OnPrev");
		GameRun.Until(() => Application.loadedLevelName == "StoryMap");
		Assert.Equal("StoryMap", Application.loadedLevelName);
		NoException();
	}

	// The staff roll (help's handler, as its button calls it) shows every row of t_staffroll with its music and goes
	// back to help at its end; from then on help offers the roll, and the roll offers its skip.
	[Fact]
	public void StaffRollPlaysToItsEndAndGoesBackToHelp()
	{
		_server = GameRun.StartAtStoryMap(_dir);
		Program.Command("call csStoryMapThiefViaCoverFlowController.OnHelp");
		GameRun.Until(() => Application.loadedLevelName == "Help");
		Program.Frames(1);
		Assert.False(StaffRollButton().activeSelf);
		Program.Command("call csHelpPage.OnStaffRoll");
		GameRun.Until(() => Application.loadedLevelName == "StaffRoll");

		var shown = new HashSet<string>();
		var music = new HashSet<string>();
		GameRun.Until(() => {
			foreach (csStaffRollLabel row in Object.FindObjectsOfType<csStaffRollLabel>().Where(r => r.gameObject.activeInHierarchy && r.Label.alpha > 0))
				shown.UnionWith(new[] { row.TitleLabel.text, row.Label.text }.Where(t => t != ""));
			music.Add(C.GM().SoundMgr.FileNameBGM);
			return Application.loadedLevelName == "Help";
		});

		Assert.Equal(new[] { "Produced by", "Thank you for reading", "The story team", "Thief Story" }, shown.OrderBy(t => t, StringComparer.Ordinal));
		Assert.Contains("Sound/bgm_staffroll", music);
		Assert.Equal("Help", Application.loadedLevelName);
		Program.Frames(1);
		Assert.True(StaffRollButton().activeSelf);

		// seen once, it can be skipped
		Program.Command("tap _objStaffRollButton");
		GameRun.Until(() => Application.loadedLevelName == "StaffRoll");
		Program.Frames(1);
		Program.Command("tap _objSkipButton");
		GameRun.Until(() => Application.loadedLevelName == "Help", 45);
		Assert.Equal("Help", Application.loadedLevelName);
		NoException();
	}

	static GameObject StaffRollButton()
	{
		return Object.FindObjectOfType<csHelpPage>().transform.Find("_objStaffRollButton").gameObject;
	}
}
