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
		for (int i = 0; i < 900 && Story().Row.Idx < 2; i++)
		{
			if (i % 10 == 9) Program.Command(Object.FindObjectOfType<csTutorial>() != null ? "call csTutorial.OnUpdateToStory" : "call csStory.OnUpdateToStory");
			Program.Frames(1);
		}
		Assert.Equal("dof01", Story().Row.DOF);
		Program.Frames(20);
		csBlurObjMgr dof = Object.FindObjectOfType<csBlurObjMgr>();
		Assert.False(dof.IsAnimationNow);
		foreach (csStoryBGImg layer in Object.FindObjectOfType<csStoryDraw>().SpriteBGs)
			Assert.Equal(dof.setBlur(1f, layer.transform.localPosition.z, -800f, 1f, layer.getWidth()), layer.Tex.material.GetFloat("_BlurSize"));
		Assert.NotEqual(0f, Object.FindObjectOfType<csStoryDraw>().SpriteBGs[0].Tex.material.GetFloat("_BlurSize"));
		NoException();
	}

	// The detect top page's button to the old top page shows it (its grid of the staff's scene buttons built), and its
	// buttons open the test scenes: the 3D room talks its scenario on TALK, a line typed at a time; the SpriteStudio
	// test types the same scenario by itself. A scene's button jumps there (the server told), and the story then read
	// is that scene.
	[Fact]
	public void OldTopPageOpensTest3DRoomAndTestSS()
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

		EngineLoop.Reset();
		_server.Stop();
		ToOldTopPage();
		Program.Command("tap ButtonTestSS");
		GameRun.Until(() => Object.FindObjectOfType<csTestSS>() != null);
		TypeEffect typing = Object.FindObjectOfType<TypeEffect>();
		GameRun.Until(() => typing.boolDon && typing.mText == "今日の夜ごはんは？");
		Assert.Equal("今日の夜ごはんは？", typing.GetComponent<UILabel>().text);
		NoException();

		EngineLoop.Reset();
		_server.Stop();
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
		_server = Program.Start(_dir, "Detect");
		GameRun.Until(() => Object.FindObjectOfType<csCheckTermPopup>() != null || Object.FindObjectOfType<csTopDetectTopPage>() != null);
		if (Object.FindObjectOfType<csCheckTermPopup>() != null)
		{
			Program.Command("tap _toggleCheck");
			Program.Command("call csCheckTermPopup.OnOK");
		}
		GameRun.Until(() => GameObject.Find("_buttonTapToStart") != null && GameObject.Find("_buttonTapToStart").GetComponent<UIButton>().enabled);
		Program.Command("call csTopDetectTopPage.OnMoveNewTopPage");
		GameRun.Until(() => Object.FindObjectOfType<csTopPage>() != null);
	}

	static csStory Story()
	{
		return Object.FindObjectOfType<csStory>();
	}

	// A new player's way into the first story.
	void ToStory()
	{
		_server = Program.Start(_dir);
		GameRun.Until(() => Object.FindObjectOfType<csCheckTermPopup>() != null);
		Program.Command("tap _toggleCheck");
		Program.Command("call csCheckTermPopup.OnOK");
		GameRun.Until(() => Object.FindObjectOfType<csStory>() != null && Object.FindObjectOfType<csStory>().Row.Idx >= 1);
	}

	static void NoException()
	{
		Assert.DoesNotContain(EngineLoop.Log, line => line.StartsWith("Exception"));
	}
}
