using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The thief title's jobs that issue 16 found stopped, as a player meets them from the start: the story's menu, the
// moving device, HP bought with coins, the side stories, the review and share popups, the login draw and the age.
public class JobThiefFaultsTests : IDisposable
{
	string _dir = Path.Combine(Path.GetTempPath(), "thief-" + Guid.NewGuid().ToString("N"));
	GameServer _server;

	public void Dispose()
	{
		EngineLoop.Reset();
		_server.Stop();
		Directory.Delete(_dir, true);
	}

	// The story's menu, on the page's header that a row shows (the story waits there): it opens, closes again, and its
	// map button takes the player to the map.
	[Fact]
	public void StorysMenuOpensClosesAndGoesToTheMap()
	{
		_dir = GameRun.ReturningPlayerDir();
		_server = GameRun.StartAtStoryMap(_dir);
		GameRun.Until(() => Object.FindObjectOfType<csCenterOnChildScale>().centeredObject != null);
		Object.FindObjectOfType<csCenterOnChildScale>().centeredObject.GetComponent<csStoryMapThiefViaCoverFlowItem>()._playBtn._button.SendMessage("OnClick");
		GameRun.Until(() => Story() != null && Story().Row.Idx == 1);
		Until(() => Story().Row.Content == "Behind it, someone has left a small brass key.", Tap);	// the row that shows the header
		GameRun.Until(() => Object.FindObjectOfType<csStoryMenuThief>() != null);
		csStoryMenuThief menu = Object.FindObjectOfType<csStoryMenuThief>();
		Assert.False(Story().checkUpdateActionEnable());	// the story waits under its header

		Program.Command("call csStoryMenuThief.OnOpenClose");
		Assert.True(Story().OptionMenu.IsOpen);
		Assert.Equal(2, menu.transform.Find("_panel").GetComponent<UIPanel>().depth);
		GameRun.Until(() => !menu.animation.isPlaying);
		Program.Command("call csStoryMenuThief.OnOpenClose");
		GameRun.Until(() => !menu.IsOpen);
		Assert.Equal(-2, menu.transform.Find("_panel").GetComponent<UIPanel>().depth);

		Program.Command("call csStoryMenuThief.OnMap");
		GameRun.Until(() => Application.loadedLevelName == "StoryMap");
		Assert.Equal("StoryMap", Application.loadedLevelName);
		NoException();
	}

	// The old device issues its transfer code; a new device (on the same server) enters it and, in the same run,
	// logs in again as the old device's user.
	[Fact]
	public void MovedDeviceLogsInAsTheMovedUser()
	{
		NewPlayer();
		ToHelp();
		string oldUser = C.GM().GameInfo.UserInfo.UserID;
		Program.Command("call csHelpPage.OnMoveDevice");
		Type<csMoveDevicePage>("inputAuthPass", "1234");
		Program.Command("call csMoveDevicePage.OnOk");
		GameRun.Until(() => GameRun.Popups().Any(p => p.lbMessage.GetComponent<UILabel>().text == "Copied."));
		EngineLoop.Reset();
		_server.Stop();	// the server keeps its users for the next device

		string oldDir = _dir;
		_dir = Path.Combine(Path.GetTempPath(), "thief-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(_dir);
		File.Copy(Path.Combine(oldDir, "server.json"), Path.Combine(_dir, "server.json"));
		Directory.Delete(oldDir, true);
		NewPlayer();
		ToHelp();
		Assert.NotEqual(oldUser, C.GM().GameInfo.UserInfo.UserID);
		Program.Command("call csHelpPage.OnMoveDeviceTop");
		Program.Command("call csMoveDeviceTop.OnMoveDevicePopup");
		Type<csMoveDevicePopup>("inputAuthCode", (long.Parse(oldUser) + 666666666).ToString());
		Type<csMoveDevicePopup>("inputAuthPass", "1234");
		Program.Command("call csMoveDevicePopup.OnOk");
		GameRun.Until(() => GameRun.Popups().Length == 1 && GameRun.Popups()[0].lbMessage.GetComponent<UILabel>().text == "Move the data to this device?");
		Program.Command("tap imgbtnOk");
		GameRun.Until(() => Application.loadedLevelName == "Login");
		GameRun.Until(() => C.GM().GameInfo.UserInfo.UserID != "");

		Assert.Equal(oldUser, C.GM().GameInfo.UserInfo.UserID);
		NoException();
	}

	// The first season's end opens its side story: the result offers it, the map's another-story page lists it, it is
	// played and ended with what it unlocked, and the list shows it read.
	[Fact]
	public void SideStoryOpenedBySeasonEndIsListedPlayedAndEnded()
	{
		ToSeasonResult();
		Program.Command("tap SideItem1");
		GameRun.Until(() => Object.FindObjectOfType<csAnotherStoryListItem>() != null || csThiefStarLoginPopop.IsActive);
		if (csThiefStarLoginPopop.IsActive)
			GameRun.LoginDraw();
		GameRun.Until(() => Object.FindObjectOfType<csAnotherStoryListItem>() != null);
		csAnotherStoryListItem item = Object.FindObjectOfType<csAnotherStoryListItem>();
		Assert.Equal("Side Story 1", item.StoryLabel.text);
		Assert.False(item.AnotherMasterData.IsLocked);
		Assert.True(item.AnotherMasterData.IsNew);

		Program.Command("call csAnotherStoryListItem.OnPressedThumbnailPlayButton");
		GameRun.Until(() => Story() != null && Story().Row.Idx == 1);
		Assert.Equal("The night before the theft, the thief walked past the gallery twice.", Story().Row.Content);
		Until(() => Object.FindObjectOfType<csStoryThiefCharaInfoGetPopup>() != null, Tap);	// the end: what it unlocked
		GameRun.Until(() => Object.FindObjectOfType<csStoryThiefCharaInfoGetPopup>().transform.Find("_labelTestimony").GetComponent<UILabel>().text != "");
		Assert.Equal(csGameManager.GetString("ST000031").Replace("@d", "1"), Object.FindObjectOfType<csStoryThiefCharaInfoGetPopup>().transform.Find("_labelTestimony").GetComponent<UILabel>().text);
		GameRun.Until(() => Application.loadedLevelName == "StoryMap" && Object.FindObjectOfType<csAnotherStoryListItem>() != null);	// the map's side view again

		Assert.False(Object.FindObjectOfType<csAnotherStoryListItem>().AnotherMasterData.IsUnRead);
		NoException();
	}

	// --- the way there ---

	// A new player: the terms agreed, on into the first story.
	void NewPlayer()
	{
		EngineLoop.Reset();
		_server = Program.Start(_dir);
		GameRun.Until(() => Object.FindObjectOfType<csCheckTermPopup>() != null);
		Program.Command("tap _toggleCheck");
		Program.Command("call csCheckTermPopup.OnOK");
	}

	// A new player whom the staff move on to the season's end scene, read to its end: the season's result.
	void ToSeasonResult()
	{
		NewPlayer();
		GameRun.Until(() => Application.loadedLevelName == "LoadStory");
		Post("StaffJumpScene", "sce_master_id", "01_01_02_01_01");
		EngineLoop.Reset();
		_server.Stop();
		_server = Program.Start(_dir);	// the player comes back, into that scene
		GameRun.Until(() => Story() != null && Story().Row.Idx == 1);
		Until(() => Object.FindObjectOfType<csStoryResultThiefSeason>() != null, Tap);
		Program.Frames(2);	// its fade-in starts
		GameRun.Until(() => Object.FindObjectOfType<csStoryResultThiefSeason>().GetComponent<UIPanel>().alpha == 1);
		Program.Frames(2);	// its fade-in ends, and its buttons take taps
	}

	static csStory Story()
	{
		return Object.FindObjectOfType<csStory>();
	}

	// Frames until done holds, the player tapping every ten.
	static void Until(Func<bool> done, Action each)
	{
		for (int i = 0; i < 900 && !done(); i++)
		{
			if (i % 10 == 9) each();
			Program.Frames(1);
		}
	}

	// The player's tap on the story screen.
	static void Tap()
	{
		Program.Command(Object.FindObjectOfType<csTutorial>() != null ? "call csTutorial.OnUpdateToStory" : "call csStory.OnUpdateToStory");
	}

	// A request of the player's to the server (as the staff's tools send it).
	void Post(string type, params string[] keyValues)
	{
		var form = new System.Collections.Generic.Dictionary<string, string> { { "user_id", C.GM().GameInfo.UserInfo.UserID } };
		for (int i = 0; i < keyValues.Length; i += 2)
			form[keyValues[i]] = keyValues[i + 1];
		using (var http = new System.Net.Http.HttpClient())
			http.PostAsync(_server.Url + type, new System.Net.Http.FormUrlEncodedContent(form)).Result.EnsureSuccessStatusCode();
	}

	// From the story's menu, the help scene.
	static void ToHelp()
	{
		GameRun.Until(() => Application.loadedLevelName == "Story");
		Program.Command("call csStory.OnHelp");
		GameRun.Until(() => Object.FindObjectOfType<csHelpPage>() != null);
	}

	// The player types into the popup's input field.
	static void Type<T>(string field, string text) where T : Component
	{
		((UIInput)typeof(T).GetField(field).GetValue(Object.FindObjectOfType<T>())).value = text;
	}

	static void NoException()
	{
		Assert.DoesNotContain(EngineLoop.Log, line => line.StartsWith("Exception"));
	}
}
