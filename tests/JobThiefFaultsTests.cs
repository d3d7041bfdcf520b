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

	static void NoException()
	{
		Assert.DoesNotContain(EngineLoop.Log, line => line.StartsWith("Exception"));
	}
}
