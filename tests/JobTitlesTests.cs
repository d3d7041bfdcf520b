using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The money title as a player reaches it: its own build (the host's title), whose top page comes up after the login
// and leads to that title's story map, filled from the master tables and the server's map state (the detect title's:
// JobDetectTests).
public class JobTitlesTests
{
	[Fact]
	public void Money_TopPageMapButtonShowsTheStagesOfTheSeason()
	{
		Run("Money", () => {
			Assert.NotNull(Object.FindObjectOfType<csTopMoneyTopPage>());
			Program.Command("call csTopMoneyTopPage.OnMap");
			Until(() => Object.FindObjectsOfType<csStoryMapMoneyStageItem>().Length == 2);

			var stages = Object.FindObjectsOfType<csStoryMapMoneyStageItem>().Select(i => i.CurrentData).OrderBy(d => d.StageID).ToList();
			Assert.Equal(new[] { "Case 1", "Case 2" }, stages.Select(d => d.Title));
			Assert.Equal(new[] { false, true }, stages.Select(d => d.IsLock));	// only the stage reached is open
			Assert.Equal("01_01_01_01_01", C.GM().GameInfo.CurrentStoryInfo.SceMasterId);
			Assert.Equal(StoryInfoMoney.MoneyNoMapStatus.Normal, C.GM().GameInfo.getCurrentStoryInfo<StoryInfoMoney>().NoMapStatus);
		});
	}

	// Starts the title's build in a new folder, agrees to the terms after the download and runs the job once
	// the top page offers its start (after the login).
	static void Run(string title, Action job)
	{
		string dir = Path.Combine(Path.GetTempPath(), "titles-" + Guid.NewGuid().ToString("N"));
		EngineLoop.Reset();
		GameServer server = Program.Start(dir, title);
		try
		{
			Until(() => Object.FindObjectOfType<csCheckTermPopup>() != null);
			Program.Command("tap _toggleCheck");
			Program.Command("call csCheckTermPopup.OnOK");
			Until(() => GameObject.Find("_buttonTapToStart") != null && GameObject.Find("_buttonTapToStart").GetComponent<UIButton>().enabled);
			job();
			Assert.DoesNotContain(EngineLoop.Log, line => line.StartsWith("Exception") || line.StartsWith("Error"));
		}
		finally
		{
			EngineLoop.Reset();
			server.Stop();
			Directory.Delete(dir, true);
		}
	}

	static void Until(Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++)
			Program.Frames(1);
		Assert.True(done());
	}
}
