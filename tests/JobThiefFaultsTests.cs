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

	// The story's menu opens over the story, closes again, and its map button takes the player to the map.
	[Fact]
	public void StorysMenuOpensClosesAndGoesToTheMap()
	{
		NewPlayer();
		GameRun.Until(() => Object.FindObjectOfType<csStory>() != null);
		csStoryMenuThief menu = Object.FindObjectOfType<csStoryMenuThief>();
		Program.Command("call csStoryMenuThief.OnOpenClose");
		GameRun.Until(() => menu.animation.isPlaying == false);
		Assert.True(Object.FindObjectOfType<csStory>().OptionMenu.IsOpen);

		Program.Command("call csStoryMenuThief.OnOpenClose");
		GameRun.Until(() => !menu.IsOpen);
		Assert.Equal(-2, menu.transform.Find("_panel").GetComponent<UIPanel>().depth);

		Program.Command("call csStoryMenuThief.OnOpenClose");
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
