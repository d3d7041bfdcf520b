using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Object = UnityEngine.Object;

// The ways into the game that several jobs' tests share, through the host as it joins the game (Program.Start,
// Program.Frames, Program.Command): frames until something holds, and a device whose player has come back.
public static class GameRun
{
	static string _returningDir;

	/// <summary>A new data folder's path (made when the game first writes to it).</summary>
	public static string NewDir()
	{
		return Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
	}

	/// <summary>Runs frames at the engine's pace until done holds (at most max frames).</summary>
	public static void Until(Func<bool> done, int max = 900)
	{
		for (int i = 0; i < max && !done(); i++)
			Program.Frames(1);
	}

	/// <summary>
	/// A data folder of its own (to delete after) holding a device whose player has read the first scene, so the
	/// next start is a returning player's. Made once per run as a new player gets there (the terms, on into the
	/// first story, whose end the test sends to the server as the story's end sends it), then copied.
	/// </summary>
	public static string ReturningPlayerDir()
	{
		if (_returningDir == null)
		{
			// in the test output, made anew by each run
			string dir = Path.Combine(AppContext.BaseDirectory, "returning-player");
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
			EngineLoop.Reset();
			GameServer server = Program.Start(dir);
			try
			{
				Until(() => Object.FindObjectOfType<csCheckTermPopup>() != null);
				Program.Command("tap _toggleCheck");
				Program.Command("call csCheckTermPopup.OnOK");
				Until(() => Application.loadedLevelName == "LoadStory");
				var end = new Dictionary<string, string> { { "user_id", C.GM().GameInfo.UserInfo.UserID }, { "sce_master_id", C.GM().GameInfo.CurrentStoryInfo.SceMasterId } };
				using (var http = new HttpClient())
					http.PostAsync(server.Url + "STEndScene", new FormUrlEncodedContent(end)).Result.EnsureSuccessStatusCode();
			}
			finally
			{
				EngineLoop.Reset();
				server.Stop();
			}
			_returningDir = dir;
		}
		string copy = Path.Combine(Path.GetTempPath(), "returning-" + Guid.NewGuid().ToString("N"));
		foreach (string file in Directory.GetFiles(_returningDir, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(copy, Path.GetRelativePath(_returningDir, file));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(file, to);
		}
		return copy;
	}

	/// <summary>The returning player's start: the login, the top page's notices read (OK on each), the story map with its login draw.</summary>
	public static GameServer StartAtStoryMap(string dir)
	{
		EngineLoop.Reset();
		DrawTitle = null;
		GameServer server = Program.Start(dir);
		for (int n = 0; n < 10 && Application.loadedLevelName != "StoryMap"; n++)
		{
			Until(() => Application.loadedLevelName == "StoryMap" || Popups().Length == 1);
			if (Popups().Length == 1)
				Program.Command("tap imgbtnOk");
		}
		Until(() => Object.FindObjectOfType<csStoryMapThiefViaCoverFlowPage>() != null);
		if (csThiefStarLoginPopop.IsActive)
			LoginDraw();
		Until(() => Object.FindObjectOfType<csStoryMapThiefViaCoverFlowPage>().GetComponent<UIPanel>().alpha == 1);	// the map is built
		return server;
	}

	/// <summary>The title of the last login draw's card (the coins drawn, in hundreds).</summary>
	public static string DrawTitle;

	/// <summary>The map's login draw (due once a day), as the player plays it: the how-to skipped, a card picked, the coins received.</summary>
	public static void LoginDraw()
	{
		csThiefStarLoginPopop draw = Object.FindObjectOfType<csThiefStarLoginPopop>();
		Until(() => draw.transform.Find("_spriteHowToMessageFrame").GetComponent<UISprite>().alpha > 0);
		Program.Command("call csThiefStarLoginPopop.OnSkipHowTo");
		Until(() => draw.transform.Find("_labelCardMessage").GetComponent<UILabel>().alpha == 1);
		Program.Command("tap StarLoginCard1");
		Until(() => draw.transform.Find("_objectKira").childCount > 0);
		DrawTitle = draw.transform.Find("_labelCardResultTitle").GetComponent<UILabel>().text;
		Program.Command("tap _buttonCardResultReceive");
		Until(() => draw == null);
	}

	/// <summary>The popups open (a closing one goes once its animation ends).</summary>
	public static csPopup[] Popups()
	{
		return Object.FindObjectsOfType<csPopup>().Where(p => p.gameObject.activeInHierarchy).ToArray();
	}
}

/// A job's test: its data folder (a new one, unless the test takes a returning player's) and the server started on
/// it, both gone after the test.
public abstract class GameTest : IDisposable
{
	protected string _dir = GameRun.NewDir();
	protected GameServer _server;

	public void Dispose()
	{
		EngineLoop.Reset();
		if (_server != null) _server.Stop();
		if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
	}

	// --- what the player does, and what every job's test checks ---

	protected static csStory Story()
	{
		return Object.FindObjectOfType<csStory>();
	}

	/// The player's tap on the story screen, once its rows are loaded: the touch checker sends it to the story, or to
	/// the tutorial while it shows.
	protected static void Tap()
	{
		csTutorial tutorial = Object.FindObjectOfType<csTutorial>();
		if (tutorial != null && tutorial.Row.Idx > 0) Program.Command("call csTutorial.OnUpdateToStory");
		else if (tutorial == null && Story() != null && Story().Row != null && Story().Row.Idx > 0) Program.Command("call csStory.OnUpdateToStory");
	}

	/// Frames until done holds (which must come); each, when given, is what the player does every ten frames.
	protected static void Until(Func<bool> done, Action each = null)
	{
		for (int i = 0; i < 900 && !done(); i++)
		{
			if (each != null && i % 10 == 9) each();
			Program.Frames(1);
		}
		Xunit.Assert.True(done());
	}

	/// The terms popup of a new player, agreed.
	protected static void Terms()
	{
		GameRun.Until(() => Object.FindObjectOfType<csCheckTermPopup>() != null);
		Program.Command("tap _toggleCheck");
		Program.Command("call csCheckTermPopup.OnOK");
	}

	/// The top page offers its tap to start.
	protected static bool TapToStart()
	{
		GameObject tap = GameObject.Find("_buttonTapToStart");
		return tap != null && tap.GetComponent<UIButton>().enabled;
	}

	/// The player types into the popup's input field.
	protected static void Type(string field, string text)
	{
		Program.Command("type " + field + " " + text);
	}

	/// A request of the player's to the server (as the staff's tools send it), answered with its JSON.
	protected string Post(string type, params string[] keyValues)
	{
		var form = new Dictionary<string, string> { { "user_id", C.GM().GameInfo.UserInfo.UserID } };
		for (int i = 0; i < keyValues.Length; i += 2)
			form[keyValues[i]] = keyValues[i + 1];
		using (var http = new HttpClient())
			return http.PostAsync(_server.Url + type, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
	}

	protected static void NoException()
	{
		Xunit.Assert.DoesNotContain(EngineLoop.Log, line => line.StartsWith("Exception") || line.StartsWith("Error"));
	}
}
