using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules the game's own components carry: TypeEffect typing over frames with the markup and its
// finish event, the label measuring that the message frame lays out by, and the side-story index
// conversions.
public class ComponentsTests : IDisposable
{
	public ComponentsTests()
	{
		EngineLoop.Reset();
	}

	public void Dispose()
	{
		EngineLoop.Reset();
	}

	private static TypeEffect NewTypeEffect(out csUIHorizonLabel label, out List<string> events)
	{
		GameObject go = new GameObject("Message");
		label = go.AddComponent<csUIHorizonLabel>();
		TypeEffect effect = go.AddComponent<TypeEffect>();
		List<string> log = new List<string>();
		effect.evFinishTypeEffect += () => log.Add("finish");
		effect.evSetAnimationFrame += (uImgNo, frame) => log.Add(uImgNo + ":" + frame);
		events = log;
		return effect;
	}

	// 120 characters a second types 4 a frame (1/30 s). Markup shows at once and takes no time;
	// a speed code ends the frame's step and sets the speed after it.
	[Theory]
	[InlineData("[FF0000]abcd[-]ef", "[FF0000]abcd[-]", "[FF0000]abcd[-]ef", 2)]
	[InlineData("@b:@abcd@/b:@@d:@ef", "[b]abcd[/b]", "[b]abcd[/b]ef", 2)]
	[InlineData("ab@:60@cdef", "ab", "abcdef", 3)]
	[InlineData("ab@f:2@cd", "ab", "abcd", 5)]
	public void TypeEffect_TypesOverFramesAndFinishesOnce(string text, string afterFirstFrame, string shown, int framesToDone)
	{
		csUIHorizonLabel label;
		List<string> events;
		TypeEffect effect = NewTypeEffect(out label, out events);
		effect.charsPerSecond = 120;

		effect.SetText(text, 100);
		EngineLoop.RunFrame();
		Assert.Equal(afterFirstFrame, label.text);

		EngineLoop.RunFrames(framesToDone - 2);
		Assert.False(effect.boolDon);
		Assert.DoesNotContain("finish", events);
		EngineLoop.RunFrame();
		Assert.True(effect.boolDon);
		Assert.Equal(shown, label.text);
		Assert.Equal("finish", events[events.Count - 1]);
		Assert.Single(events.FindAll(e => e == "finish"));
		// Lip sync: one mouth frame a typed character, for the speaker 100.
		Assert.Equal(csNGUIHorizonText.StripSymbols(shown).Length, events.FindAll(e => e.StartsWith("100:")).Count);
	}

	[Fact]
	public void TypeEffect_StopShowsAllAndEmptyTextIsDoneWithoutFinish()
	{
		csUIHorizonLabel label;
		List<string> events;
		TypeEffect effect = NewTypeEffect(out label, out events);

		// Static centering: the whole text from the start, the untyped part transparent.
		effect.isCenteringStaticPosition = true;
		effect.SetText("[FF0000]ab[-]cd", 0);
		Assert.Equal("[FF0000][00000000]abcd", label.text);
		effect.Stop();
		Assert.True(effect.boolDon);
		Assert.Equal("[FF0000]ab[-]cd", label.text);
		Assert.Equal(new List<string> { "finish" }, events);

		effect.SetText(string.Empty, 1);
		Assert.True(effect.boolDon);
		Assert.Equal(string.Empty, label.text);
		EngineLoop.RunFrames(2);
		Assert.Equal(new List<string> { "finish" }, events);
	}

	// The message frame picks its small or large bubble from getTextHeight / getTextWidth against
	// the limit it set (_maxHeight, the width), and centres by printedSize.
	[Theory]
	[InlineData("あいうえお", 20f, 100f)]
	[InlineData("あいうえおか", 40f, 100f)]
	[InlineData("あい\nう", 40f, 40f)]
	[InlineData("[FF0000]あい[-]", 20f, 40f)]
	public void VerticalLabel_WrapsColumnsAtMaxHeight(string text, float width, float height)
	{
		csUIVerticalLabel label = new GameObject("Label").AddComponent<csUIVerticalLabel>();
		label.fontSize = 20;
		label._maxHeight = 100f;
		label.text = text;

		Assert.Equal(new Vector2(width, height), label.printedSize);
		Assert.Equal(height, label.getTextHeight(label.text));
	}

	[Theory]
	[InlineData("あいう", 60f, 24f)]
	[InlineData("あいうえおか", 100f, 48f)]
	[InlineData("[000000]あ\nいう", 40f, 48f)]
	public void HorizonLabel_WrapsAtItsWidth(string text, float width, float height)
	{
		csUIHorizonLabel label = new GameObject("Label").AddComponent<csUIHorizonLabel>();
		label.fontSize = 20;
		label.spacingY = 4;
		label.width = 100;

		label.UpdateNGUIText();
		Assert.Equal(new Vector2(width, height), csNGUIHorizonText.CalculatePrintedSize(text));
		Assert.Equal(width, label.getTextWidth(text));
	}

	// Grid object 0 is a dummy and every third object after it is an empty column slot, so the
	// pages sit at objects 1, 2, 4, 5, 7 ...; the scroll bar maps its markers through these.
	[Theory]
	[InlineData(1, 1)]
	[InlineData(2, 2)]
	[InlineData(4, 3)]
	[InlineData(5, 4)]
	[InlineData(7, 5)]
	[InlineData(11, 8)]
	public void SideStoryGrid_ConvertsObjectIndexAndPageBothWays(int objectIndex, int page)
	{
		Assert.Equal(page, csSideStoryPageGrid.convertObjectIndex(objectIndex));
		Assert.Equal(objectIndex, csSideStoryPageGrid.originalConverIndex(page));
	}
}
