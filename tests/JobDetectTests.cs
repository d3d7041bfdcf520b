using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The detect title as a player meets it (its build: the host's title "Detect"): the first tap of a new player, the
// map of packs of a returning one, and a pack continued to its end, where the player reinvestigates the suspects,
// chooses the liar and one of their statements, and sees the result of the choice.
public class JobDetectTests : GameTest
{

	// A new player's tap to start: the terms, then the first scene, whose end moves the player on to the next (the
	// pack's last scene, with the reinvestigation before it).
	[Fact]
	public void NewPlayerTapsToStartAndPlaysTheFirstScene()
	{
		EngineLoop.Reset();
		_server = Program.Start(_dir, "Detect");
		Terms();
		GameRun.Until(() => TapToStart());
		Program.Command("tap _buttonTapToStart");
		Terms();
		Read(() => Scene() == "01_01_01_01_02");
		NoException();
	}

	// A returning player's map: the packs reached and not, the new mark, home (this map again), the Sub tab's pack, a
	// character's profile.
	[Fact]
	public void ReturningPlayerOpensTheMapItsSubTabAndAProfile()
	{
		StartAtMap();
		var packs = Packs();
		Assert.Equal(new[] { "01_01_01", "01_01_02" }, packs.Select(d => d.StageID));
		Assert.Equal(new[] { DetectClearStatus.Reading, DetectClearStatus.Unread }, packs.Select(d => d.Status));
		Assert.True(GameObject.Find("_objTabNewMain").activeSelf);	// packs not seen before
		Assert.True(C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>().getCheckStageItem("01_01_02"));

		// close goes home, which in this build is the detect map again; the mark is not shown twice
		csStoryMapDetectMapPage map = Object.FindObjectOfType<csStoryMapDetectMapPage>();
		Program.Command("call csStoryMapDetectMapPage.OnClose");
		GameRun.Until(() => map == null && Packs().Count == 2);
		Assert.Null(GameObject.Find("_objTabNewMain"));	// not active

		Program.Command("call csStoryMapDetectMapPage.OnSubStory");
		GameRun.Until(() => Packs().Select(d => d.StageID).SequenceEqual(new[] { "01_02_01" }));
		Assert.Equal(DetectPageGroupKind.Sub, Packs().Single().PageGroup);

		Program.Command("call csStoryMapDetectMapPage.OnProfile");
		GameRun.Until(() => Object.FindObjectOfType<csStoryMapDetectProfile>() != null);
		GameRun.Until(() => Object.FindObjectsOfType<csStoryMapDetectProfileButton>().Length == 2);	// a button for each character
		NoException();
	}

	// The pack continued: its scene, the reinvestigation (the pack's agent line typed) where a suspect's scene is read,
	// the pack's last scene, the liar and their lie (its hint the guard's judgement): the good end and the perfect
	// result, and back to the map, where the pack is solved.
	[Fact]
	public void ReturningPlayerFindsTheLiarAndSeesThePerfectResult()
	{
		ToReinvestigation();
		csUIVerticalLabel line = Object.FindObjectOfType<csStoryResultDetectReinvestigation>().transform.Find("_labelNormal").GetComponent<csUIVerticalLabel>();
		GameRun.Until(() => line.text == "Both were in the gallery that night. Which of them is lying?");	// t_sce_stage's agent_line
		Assert.Equal("Both were in the gallery that night. Which of them is lying?", line.text);
		ReadSuspect(2);
		ToLiars();
		Assert.Equal("Who could open the gallery at night?", Choose("OnSelect01", "Speech2"));	// t_suspect_data
		Read(() => Result<csStoryResultDetectPerfect>());
		Assert.Equal("01_01_01_02_01", C.GM().GameInfo.CurrentStoryInfo.SceMasterId);	// the good end was played
		Assert.Equal(10, C.GM().GameInfo.StatusInfo.KitaPoint);

		Program.Command("call csStoryResultDetectPerfect.OnMoveHome");
		GameRun.Until(() => Packs().Count == 2);
		Assert.Equal(DetectClearStatus.Clear, Packs()[0].Status);
		NoException();
	}

	// A wrong liar: the bad end and the fail result, whose retry goes back to the reinvestigation while a suspect's
	// scene is unread; its end leads to the liar again.
	[Fact]
	public void ReturningPlayerAccusesTheWrongSuspectAndRetriesAtTheReinvestigation()
	{
		ToReinvestigation();
		Program.Command("call csStoryResultDetectReinvestigation.OnDone");
		ToLiars();
		Assert.Equal("Where was she that night?", Choose("OnSelect02", "Speech1"));	// the curator's judgement
		Read(() => Result<csStoryResultDetectFail>());
		Assert.Equal("01_01_01_02_02", C.GM().GameInfo.CurrentStoryInfo.SceMasterId);	// the bad end was played

		int hp = C.GM().GameInfo.StatusInfo.HP;
		Program.Command("call csStoryResultDetectFail.OnRetry");
		GameRun.Until(() => Result<csStoryResultDetectReinvestigation>() && Object.FindObjectsOfType<csStoryResultDetectReinvestigationItem>().Length == 2);
		Assert.Equal(hp - 1, C.GM().GameInfo.StatusInfo.HP);	// the retry's cost (the pack's HP)
		ReadSuspect(2);
		ToLiars();
		NoException();
	}

	// The right suspect with a statement that is no lie fails too; once every suspect's scene is read, the retry goes
	// straight back to the liar. From there the player returns to the reinvestigation, and the map continues the pack there.
	[Fact]
	public void TheLiarsTrueStatementFailsAndWithEverySuspectReadTheRetryIsTheLiar()
	{
		ToReinvestigation();
		ReadSuspect(1);
		ReadSuspect(2);
		ToLiars();
		Choose("OnSelect01", "Speech1");
		Read(() => Result<csStoryResultDetectFail>());

		Program.Command("call csStoryResultDetectFail.OnRetry");
		GameRun.Until(() => Result<csStoryResultDetectLiars>() || Result<csStoryResultDetectReinvestigation>());
		Program.Frames(2);
		Assert.NotNull(Object.FindObjectOfType<csStoryResultDetectLiars>());
		Assert.Null(Object.FindObjectOfType<csStoryResultDetectReinvestigation>());

		Program.Command("call csStoryResultDetectLiars.OnReturnReinvestigation");
		GameRun.Until(() => Result<csStoryResultDetectReinvestigation>());
		Program.Command("call csStoryResultDetectReinvestigation.OnClose");	// home: the map
		GameRun.Until(() => Packs().Count == 2);
		Program.Command("tap StoryMapDetectItem001");
		Program.Command("call csStoryMapDetectPlayMenu.OnPlayContinue");
		GameRun.Until(() => Result<csStoryResultDetectReinvestigation>() || Result<csStoryResultDetectLiars>());
		Assert.Null(Object.FindObjectOfType<csStoryResultDetectLiars>());
		NoException();
	}

	// --- the way there ---

	// A returning player's start, at the detect map (the top page's tap).
	void StartAtMap()
	{
		_dir = GameRun.ReturningPlayerDir();
		EngineLoop.Reset();
		_server = Program.Start(_dir, "Detect");
		GameRun.Until(() => TapToStart());
		Program.Command("tap _buttonTapToStart");
		GameRun.Until(() => Packs().Count == 2);
	}

	// The map's pack continued to the reinvestigation that comes before its last scene.
	void ToReinvestigation()
	{
		StartAtMap();
		Program.Command("tap StoryMapDetectItem001");	// the first pack (its sort)
		Program.Command("call csStoryMapDetectPlayMenu.OnPlayContinue");
		Read(() => Result<csStoryResultDetectReinvestigation>() && Object.FindObjectsOfType<csStoryResultDetectReinvestigationItem>().Length == 2);
	}

	// A suspect's card tapped and read (the first, centred as the reinvestigation opens; the second, centred by the
	// next arrow), back to the reinvestigation.
	static void ReadSuspect(int card)
	{
		if (card == 2) Program.Command("call csStoryResultDetectReinvestigation.OnBtnNext");
		Program.Frames(2);
		Program.Command("tap DetectReinvestigationItem(Clone)#" + card);
		Read(() => Application.loadedLevelName == "Story");
		Read(() => Result<csStoryResultDetectReinvestigation>() && Object.FindObjectsOfType<csStoryResultDetectReinvestigationItem>().Length == 2);
	}

	// Done with the reinvestigation: the pack's last scene, then the liar.
	static void ToLiars()
	{
		Program.Command("call csStoryResultDetectReinvestigation.OnDone");
		Read(() => Result<csStoryResultDetectLiars>() && C.GM().CheckSwapData<csStoryResultSwapData>().LiarList != null);
	}

	// The suspect chosen, their statement's hint read (its popup's text, returned), then the statement tapped twice
	// (selected, then committed).
	static string Choose(string suspect, string statement)
	{
		Program.Frames(30);	// the liars' opening animation
		Program.Command("call csStoryResultDetectLiars." + suspect);
		GameRun.Until(() => Object.FindObjectOfType<csStoryResultSpeeches>() != null);
		GameObject.Find(statement).SendMessage("OnHint");	// its hint button
		string hint = GameRun.Popups().Single().lbMessage.GetComponent<UILabel>().text;
		Program.Command("tap imgbtnOk");
		GameRun.Until(() => GameRun.Popups().Length == 0);
		Program.Command("tap " + statement);
		Program.Command("tap " + statement);
		return hint;
	}

	// The story read on (a tap every few frames; the name asked for and the doubt answered as offered) until done.
	static void Read(Func<bool> done)
	{
		for (int i = 0; i < 1500 && !done(); i++)
		{
			Program.Frames(1);
			if (i % 10 != 9 || done()) continue;
			csStory story = Object.FindObjectOfType<csStory>();
			if (Object.FindObjectOfType<csRegistNamePopup>() != null)
				Program.Command("call csRegistNamePopup.OnOk");
			else if (story != null && story.Row != null && story.Row.Page == csStory.PageType.SELECT_DOUBT)
				Program.Command("call csSelectThiefDoubt.OnSelect01");
			else if (GameObject.Find("Select01") != null)
				Program.Command("tap Select01");
			else if (GameObject.Find("imgbtnYes") != null)
				Program.Command("tap imgbtnYes");
			else if (Object.FindObjectOfType<csTutorial>() != null)
				Program.Command("call csTutorial.OnUpdateToStory");
			else if (story != null && story.Row != null && story.Row.Idx > 0)	// once its rows are loaded
				Program.Command("call csStory.OnUpdateToStory");
		}
		Assert.True(done(), State());
	}

	static string State()
	{
		csStory story = Object.FindObjectOfType<csStory>();
		return Application.loadedLevelName + " " + Scene() + " " + (story == null || story.Row == null ? "" : story.Row.Idx + " " + story.Row.Page) + " | "
			+ string.Join(",", Object.FindObjectsOfType<MonoBehaviour>().Where(m => m.GetType().Name.StartsWith("csStoryResult") || m.GetType().Name.Contains("Popup")).Select(m => m.GetType().Name))
			+ " | " + string.Join(" / ", EngineLoop.Log.Skip(Math.Max(0, EngineLoop.Log.Count - 5)));
	}

	static bool Result<T>() where T : Component
	{
		return Application.loadedLevelName == "StoryResult" && Object.FindObjectOfType<T>() != null;
	}

	static string Scene()
	{
		csStory story = Object.FindObjectOfType<csStory>();
		return story == null || story.GetStoryDatas<csStoryDatas>() == null ? "" : story.GetStoryDatas<csStoryDatas>().SceneMasterId;
	}

	static System.Collections.Generic.List<DetectStageData> Packs()
	{
		return Object.FindObjectsOfType<csStoryMapDetectItem>().Select(i => i.CurrentData).OrderBy(d => d.StageID).ToList();
	}
}
