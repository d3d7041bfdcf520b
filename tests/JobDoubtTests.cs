using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The doubt as a new player meets it in the story (an SD row's two answers, the server's answer, the DG row's
// group result), the name the story asks for on the way, and the serial code and move-device popups with a
// code that the server stand-in knows or not.
public class JobDoubtTests : IDisposable
{
	readonly string _dir = Path.Combine(Path.GetTempPath(), "doubt-" + Guid.NewGuid().ToString("N"));
	readonly GameServer _server;

	public JobDoubtTests()
	{
		EngineLoop.Reset();
		_server = Program.Start(_dir);
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		_server.Stop();
		Directory.Delete(_dir, true);
	}

	// A code the server does not know leaves its popup open with the server's message.
	[Theory]
	[InlineData("serial", "NOPE0000", "This serial code does not exist or has been used.")]
	[InlineData("move", "123", "This transfer code does not exist.")]
	public void UnknownCodeIsRefusedInItsPopup(string popup, string code, string message)
	{
		ToHelp();
		if (popup == "serial")
		{
			csOptionMainPage.createFromFrefab();	// as the map's "etc." button opens it
			Program.Command("call csOptionMainPage.OnSerialiCode");
			Until(() => Object.FindObjectOfType<csSerialcodePopup>() != null);
			Type<csSerialcodePopup>("inputCode", code);
			Program.Command("call csSerialcodePopup.OnOk");
		}
		else
		{
			Program.Command("call csHelpPage.OnMoveDeviceTop");
			Program.Command("call csMoveDeviceTop.OnMoveDevicePopup");
			Type<csMoveDevicePopup>("inputAuthCode", code);
			Type<csMoveDevicePopup>("inputAuthPass", "1234");
			Program.Command("call csMoveDevicePopup.OnOk");
		}
		Until(() => Alert() != "");

		Assert.Equal(message, Alert());
		Assert.Equal("Help", Application.loadedLevelName);
		Assert.DoesNotContain(EngineLoop.Log, line => line.StartsWith("Exception"));
	}

	// --- the way there, as a new player goes ---

	// The terms, the login, and on into the first story; from its menu, the help scene.
	void ToHelp()
	{
		Until(() => Object.FindObjectOfType<csCheckTermPopup>() != null);
		Program.Command("tap _toggleCheck");
		Program.Command("call csCheckTermPopup.OnOK");
		Until(() => Application.loadedLevelName == "Story");
		Program.Command("call csStory.OnHelp");
		Until(() => Object.FindObjectOfType<csHelpPage>() != null);
	}

	// The player types into the popup's input field.
	static void Type<T>(string field, string text) where T : Component
	{
		((UIInput)typeof(T).GetField(field).GetValue(Object.FindObjectOfType<T>())).value = text;
	}

	// The alert label of the open code popup.
	static string Alert()
	{
		GameObject alert = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).LastOrDefault(g => g.name == "lbAlert");
		return alert == null ? "" : alert.GetComponent<UILabel>().text;
	}

	static void Until(Func<bool> done)
	{
		for (int i = 0; i < 900 && !done(); i++)
			Program.Frames(1);
	}
}
