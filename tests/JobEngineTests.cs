using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// What the engine does besides the touches on NGUI: the OnGUI buttons (the mission page's only exit), the camera's
// image effects (the story's blur), a story row's depth of field, and the detect build's old top page with its
// test scenes.
public class JobEngineTests : GameTest
{

	// The missions page, opened from the story, is left by its BACK button, drawn in OnGUI, for the map.
	[Fact]
	public void MissionPageBackLeavesIt()
	{
		ToStory();
		Program.Command("call csStory.OnMoveMissionPage");
		GameRun.Until(() => Object.FindObjectOfType<csMissionKaitouType1>() != null);
		Program.Command("gui BACK");
		GameRun.Until(() => Application.loadedLevelName != "Mission");
		Assert.Equal("StoryMap", Application.loadedLevelName);
		NoException();
	}

	// The story's blur, whose strength the story moves back and forth, hands that strength to its material each frame.
	[Fact]
	public void StoryBlurComputesItsAmountEachFrame()
	{
		ToStory();
		SelectiveBlurEffect blur = Object.FindObjectOfType<SelectiveBlurEffect>();
		var powers = new[] { blur.blurPower }.ToList();
		var amounts = Enumerable.Range(0, 5).Select(i => { Program.Frames(1); powers.Add(blur.blurPower); return blur.postProcessMaterial.GetFloat("_BlurAmt"); }).ToList();
		Assert.Equal(5, amounts.Distinct().Count());	// one a frame
		Assert.All(amounts, a => Assert.Contains(a, powers));	// the strength in that frame
		NoException();
	}

	// The first scene's second row has a depth of field (t_blurworks "dof01": focus at 1, the blur brought up to 1 in
	// half a second): each layer of the story is blurred by its distance from that focus.
	[Fact]
	public void RowWithDofBlursTheLayersByDepth()
	{
		ToStory();
		Until(() => Story().Row.Idx >= 2, Tap);
		Assert.Equal("dof01", Story().Row.DOF);
		Program.Frames(20);
		Assert.False(Object.FindObjectOfType<csBlurObjMgr>().IsAnimationNow);
		Assert.Equal(2.8138e-05, Object.FindObjectOfType<csStoryDraw>().SpriteBGs[0].Tex.material.GetFloat("_BlurSize"), 9);
		NoException();
	}

	// The detect top page's button to the old top page shows it (its grid of the staff's scene buttons built), and its
	// buttons open the test scenes: the 3D room talks its scenario on TALK, a line typed at a time; the SpriteStudio
	// test types the same scenario by itself, and a character button adds the character with its animation from the
	// downloaded (placeholder) bundle; the doubt effect shows the doubt character, given the talk character's
	// animation, and ends; the light test sets its lights and runs its light's move. A scene's button jumps there (the
	// server told), and the story then read is that scene.
	[Fact]
	public void OldTopPageOpensTheTestScenes()
	{
		ToOldTopPage();
		GameRun.Until(() => GameObject.Find("_grid").transform.childCount > 0);
		Assert.Equal(79, GameObject.Find("_grid").transform.childCount);
		Program.Command("tap ButtonTest3DRoom");
		GameRun.Until(() => Object.FindObjectOfType<cs3DRoom>() != null);
		Program.Command("gui TALK");
		TypeEffect talk = Object.FindObjectOfType<TypeEffect>();
		GameRun.Until(() => talk.mText != null);	// its first step only moves the camera
		Program.Command("tap _objBtn");	// its text typed at once
		Assert.Equal("今日の夜ごはんは？", talk.GetComponent<UILabel>().text);
		Assert.Equal("iti", GameObject.Find("_labelName").GetComponent<UILabel>().text);
		Program.Command("tap _objBtn");
		Assert.Equal("本格、グリーンカレーだ", talk.mText);
		NoException();

		ToOldTopPage();
		Program.Command("tap ButtonTestSS");
		GameRun.Until(() => Object.FindObjectOfType<csTestSS>() != null);
		TypeEffect typing = Object.FindObjectOfType<TypeEffect>();
		GameRun.Until(() => typing.boolDon && typing.mText == "今日の夜ごはんは？");
		Assert.Equal("今日の夜ごはんは？", typing.GetComponent<UILabel>().text);
		Program.Command("gui BOSS1");
		GameRun.Until(() => GameObject.Find("GO_boss01_talk_ssa") != null);
		Assert.NotNull(GameObject.Find("GO_boss01_talk_ssa").GetComponent<SsSprite>().Animation);
		NoException();

		ToOldTopPage();
		Program.Command("tap ButtonTestDoubtAnimation");
		GameRun.Until(() => Object.FindObjectOfType<csTalkChar>() != null);
		csTalkChar chara = Object.FindObjectOfType<csTalkChar>();
		GameRun.Until(() => chara.AniSpriteE.Animation != null);
		Program.Command("gui DOUBT T");
		GameRun.Until(() => Object.FindObjectOfType<csDoubtAnimation>() != null);
		bool ended = false;
		Object.FindObjectOfType<csDoubtAnimation>().evAnimationEnd += () => ended = true;
		GameRun.Until(() => Object.FindObjectOfType<csDoubtCharAnimation>() != null);	// shown
		Assert.Same(chara.AniSpriteE.Animation, Object.FindObjectOfType<csDoubtCharAnimation>().TalkChar.AniSpriteE.Animation);
		GameRun.Until(() => ended);
		Assert.True(ended);
		NoException();

		ToOldTopPage();
		Program.Command("tap ButtonTestLight");
		GameRun.Until(() => Object.FindObjectOfType<csTestLightMove>() != null);
		Program.Frames(2);
		Assert.Equal("Sprites/Diffuse", GameObject.Find("_texture").GetComponent<UITexture>().material.shader.name);	// its Start
		Program.Command("gui change");
		Program.Frames(2);
		Program.Command("gui ANIMATION 01");
		Program.Frames(2);
		Assert.Equal(-2.540255f, GameObject.Find("_pointLight").transform.localPosition.x);
		NoException();

		// TestDepth2: its ten sprite sets loaded from their t_imgs rows; set1 shows the first on its talk character, set11 the fifth
		ToOldTopPage();
		Program.Command("tap ButtonTestDepth2");
		GameRun.Until(() => EngineLoop.Log.Contains("FINISHED LOAD"));
		Program.Command("gui set1");
		Program.Frames(1);
		csTalkChar depth = Object.FindObjectOfType<csTalkChar>();
		Assert.Equal(new[] { "eye", "mouth", "barista_01_01_rear", "barista_01_01_front" },
			new[] { depth.AniSpriteE.Animation.name, depth.AniSpriteM.Animation.name, depth.RearTexture().name, depth.FrontTexture().name });
		Assert.Equal(2f, depth.DefaultMouthFrame);
		Program.Command("gui set11");
		Program.Frames(1);
		Assert.Equal("brother_01_01_rear", depth.RearTexture().name);
		NoException();

		ToOldTopPage();
		GameRun.Until(() => GameObject.Find("_grid").transform.childCount > 0);
		Program.Command("tap 01_01_02_01_01");
		GameRun.Until(() => GameRun.Popups().Length == 1);
		Assert.Equal("Moved to the chosen scene.", GameRun.Popups()[0].lbMessage.GetComponent<UILabel>().text);
		Program.Command("tap imgbtnOk");
		Program.Command("call csTopPage.OnMoveToStory");
		GameRun.Until(() => Story() != null && Story().GetStoryDatas<csStoryDatas>() != null);
		Assert.Equal("01_01_02_01_01", Story().GetStoryDatas<csStoryDatas>().SceneMasterId);
		NoException();
	}

	// The detect build's top page (a new player's, the terms agreed), and its button to the old top page.
	void ToOldTopPage()
	{
		EngineLoop.Reset();
		if (_server != null) _server.Stop();	// the next start of the same player
		_server = Program.Start(_dir, "Detect");
		GameRun.Until(() => Object.FindObjectOfType<csCheckTermPopup>() != null || Object.FindObjectOfType<csTopDetectTopPage>() != null);
		if (Object.FindObjectOfType<csCheckTermPopup>() != null)
			Terms();
		GameRun.Until(TapToStart);
		Program.Command("call csTopDetectTopPage.OnMoveNewTopPage");
		GameRun.Until(() => Object.FindObjectOfType<csTopPage>() != null);
	}

	// A new player's way into the first story.
	void ToStory()
	{
		_server = Program.Start(_dir);
		Terms();
		GameRun.Until(() => Object.FindObjectOfType<csStory>() != null && Object.FindObjectOfType<csStory>().Row.Idx >= 1);
	}
}
