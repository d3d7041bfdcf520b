using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The start as the host joins it: the opening, the login scene with its resource download from the stand-in
// server, the terms, the login without id and the top page, and on as the code moves a new player.
public class StartTests
{
	[Fact]
	public void NewPlayerGoesFromTheOpeningThroughTheLoginToTheFirstStory()
	{
		string dir = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
		EngineLoop.Reset();
		GameServer server = Program.Start(dir);
		var scenes = new List<string> { Application.loadedLevelName };
		try
		{
			// the download ends in the terms popup; the player agrees
			Until(() => UnityEngine.Object.FindObjectOfType<csCheckTermPopup>() != null, scenes);
			Program.Command("tap _toggleCheck");
			Program.Command("call csCheckTermPopup.OnOK");
			Until(() => Application.loadedLevelName == "LoadStory", scenes);

			Assert.Equal(new[] { "Opening", "Login", "StoryMap", "LoadStory" }, scenes);
			Assert.DoesNotContain(EngineLoop.Log, line => line.StartsWith("Exception") || line.StartsWith("Error"));
			Assert.NotEqual("", C.GM().StrMgr.KeyItems.getString("max_hp"));	// the downloaded tables are loaded
			Assert.Equal("Yes", csGameManager.GetString("CM000002"));	// and the downloaded strings
			Assert.Equal("100001", C.GM().GameInfo.UserInfo.UserID);	// given by the server for the stored device id
			Assert.Equal(C.GM().GameInfo.UserInfo.Uuid, PlayerPrefs.GetString("ID"));
		}
		finally
		{
			EngineLoop.Reset();
			server.Stop();
			Directory.Delete(dir, true);
		}
	}

	static void Until(Func<bool> done, List<string> scenes)
	{
		for (int i = 0; i < 600 && !done(); i++)
		{
			Program.Frames(1);
			if (scenes[scenes.Count - 1] != Application.loadedLevelName) scenes.Add(Application.loadedLevelName);
		}
	}
}
