using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The doubt as a new player meets it in the story (data/scenario/01_01_01_01_03.json: the name the story asks for,
// an SD row's two answers with the server's answer, the DG row's group result), and the serial code and
// move-device popups with a code that the server stand-in knows or not.
public class JobDoubtTests : GameTest
{
	const string DoubtScene = "01_01_01_01_03";

	public JobDoubtTests()
	{
		EngineLoop.Reset();
		_server = Program.Start(_dir);
	}

	// The right answer (the second) plays its animation and earns a coin and the group's perfect result three more,
	// each shown on its effect; the wrong one plays its own and earns nothing, and the group result closes at once. Either way the story goes on
	// along the answer's link, then past the result.
	[Theory]
	[InlineData("OnSelect02", "DoubtSelectCorrect", "The guard's keys were still warm in his pocket.", 104, "1", "3")]
	[InlineData("OnSelect01", "DoubtSelectInCorrect", "The curator only shook her head; she had been away all night.", 100, null, null)]
	public void NewPlayerAnswersTheStorysDoubt(string answer, string clip, string nextRow, int coins, string coin, string perfectCoins)
	{
		ToDoubtScene();
		Program.Command("call csRegistNamePopup.OnOk");	// the guest name the popup offers
		Until(() => Story().Row.Page == csStory.PageType.SELECT_DOUBT, Tap);
		csSelectThiefDoubt doubt = Object.FindObjectOfType<csSelectThiefDoubt>();
		Assert.Equal(new[] { "Who let the thief into the gallery?", "The curator", "The guard" }, Labels(doubt, "_labelQuestion", "LabelSelect01", "LabelSelect02"));

		Program.Frames(20);	// the question's show animation
		Program.Command("call csSelectThiefDoubt." + answer);
		Until(() => ShownClip(doubt) != "DoubtSelectShow");
		Assert.Equal(clip, ShownClip(doubt));
		Until(() => AddCoins() != null || Story().Row.Content == nextRow);
		Assert.Equal(coin, AddCoins());
		Until(() => Story().Row.Content == nextRow);
		Until(() => Story().Row.Page == csStory.PageType.DOUBT_GROUP_RESULT, Tap);
		Until(() => AddCoins() != null || Story().Row.SmallId == "8");
		Assert.Equal(perfectCoins, AddCoins());
		Until(() => Story().Row.SmallId == "8");

		Assert.Equal(coins, C.GM().GameInfo.StatusInfo.Coin);
		Assert.Null(Object.FindObjectOfType<csSelectThiefDoubtResult>());
		NoException();
	}

	// An answer the server refuses (the staff have moved the player's story on meanwhile) is told with the server's
	// message, and no answer animation plays.
	[Fact]
	public void RefusedAnswerShowsTheServersMessage()
	{
		ToDoubtScene();
		Program.Command("call csRegistNamePopup.OnOk");
		Until(() => Story().Row.Page == csStory.PageType.SELECT_DOUBT, Tap);
		csSelectThiefDoubt doubt = Object.FindObjectOfType<csSelectThiefDoubt>();
		Program.Frames(20);
		Post("StaffJumpScene", "sce_master_id", "01_01_01_01_01");
		Program.Command("call csSelectThiefDoubt.OnSelect02");
		Until(() => GameRun.Popups().Length == 1);

		Assert.Equal("This question is not in the scene you are reading.", GameRun.Popups()[0].lbMessage.GetComponent<UILabel>().text);
		Assert.Equal("DoubtSelectShow", ShownClip(doubt));
	}

	// A new player's name: the popup the story opens refuses a name that is not Japanese, then registers one that
	// is, and the story's rows call the player by it.
	[Fact]
	public void NewPlayerRegistersTheNameTheStoryAsksFor()
	{
		ToDoubtScene();
		Type("inputLastName", "Bob");
		Program.Command("call csRegistNamePopup.OnOk");
		Assert.Equal(csGameManager.GetString("CM000147"), Alert());

		Type("inputLastName", "山田");
		Type("inputFirstName", "花子");
		Program.Command("call csRegistNamePopup.OnOk");
		Until(() => Object.FindObjectOfType<csRegistNamePopup>() == null);
		Until(() => Story().Row.SmallId == "2", Tap);

		Assert.Equal("Y", C.GM().GameInfo.UserInfo.RegistName);
		Assert.Equal("It read: \"For the detective 山田 花子. Find me if you can.\"", Story().Row.Content);
		Assert.Contains("\"regist_name\":\"Y\"", Post("MyGetUserState"));
		NoException();
	}

	// A code the server does not know leaves its popup open with the server's message.
	[Theory]
	[InlineData("serial", "NOPE0000", "This serial code does not exist or has been used.")]
	[InlineData("move", "123", "This transfer code does not exist.")]
	public void UnknownCodeIsRefusedInItsPopup(string popup, string code, string message)
	{
		ToHelp();
		if (popup == "serial")
		{
			csOptionMainPage.createFromFrefab();	// as the map's "etc." button opens it
			Program.Command("call csOptionMainPage.OnSerialiCode");
			Type("inputCode", code);
			Program.Command("call csSerialcodePopup.OnOk");
		}
		else
		{
			Program.Command("call csHelpPage.OnMoveDeviceTop");
			Program.Command("call csMoveDeviceTop.OnMoveDevicePopup");
			Type("inputAuthCode", code);
			Type("inputAuthPass", "1234");
			Program.Command("call csMoveDevicePopup.OnOk");
		}
		Until(() => Alert() != "");

		Assert.Equal(message, Alert());
		Assert.Equal("Help", Application.loadedLevelName);
		NoException();
	}

	// --- the way there, as a new player goes ---

	// The terms and the login; the staff then move the new player's story on to the doubt's scene (the server's
	// StaffJumpScene, as a staff tool sends it), and the map takes the player straight into it, to its first row:
	// the name the story asks for.
	void ToDoubtScene()
	{
		Terms();
		Until(() => C.GM().GameInfo.UserInfo.UserID != "");
		Post("StaffJumpScene", "sce_master_id", DoubtScene);
		Until(() => Object.FindObjectOfType<csRegistNamePopup>() != null);
		Program.Frames(1);	// the popup's start: the guest name in its fields
		Assert.Equal(DoubtScene, C.GM().GameInfo.CurrentStoryInfo.SceMasterId);
	}

	// The terms, the login, and on into the first story; from its menu, the help scene.
	void ToHelp()
	{
		Terms();
		Until(() => Application.loadedLevelName == "Story");
		Program.Command("call csStory.OnHelp");
		Until(() => Object.FindObjectOfType<csHelpPage>() != null);
	}

	static string[] Labels(Component part, params string[] names)
	{
		return names.Select(n => part.GetComponentsInChildren<UILabel>().First(l => l.name == n).text).ToArray();
	}

	// The coins earned that a doubt's effect shows (null while none shows them).
	static string AddCoins()
	{
		GameObject label = GameObject.Find("LabelAddCoin");
		return label == null || label.GetComponent<UILabel>().text == "" ? null : label.GetComponent<UILabel>().text;
	}

	static string ShownClip(csSelectThiefDoubt doubt)
	{
		return ((Animation)typeof(csSelectThiefDoubt).GetField("_showAnimation", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(doubt)).clip.name;
	}

	// The alert label of the open popup.
	static string Alert()
	{
		GameObject alert = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).LastOrDefault(g => g.name == "lbAlert");
		return alert == null ? "" : alert.GetComponent<UILabel>().text;
	}
}
