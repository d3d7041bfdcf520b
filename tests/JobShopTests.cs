using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The shop, the gacha and the missions page as the player meets them: a new player's first story has them in
// its menu (the shop, the missions page). The shop's lists and its sale come from the server stand-in.
public class JobShopTests : IDisposable
{
	readonly string _dir = Path.Combine(Path.GetTempPath(), "shop-" + Guid.NewGuid().ToString("N"));
	readonly GameServer _server;
	int _logFrom;

	public JobShopTests()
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

	// From the story's menu to the shop: the coin packs are the server's, the tickets are bought with coins
	// that the server charges; with the coins spent, a second try offers the coin tab instead.
	[Fact]
	public void ShopSellsTheTicketsForCoins()
	{
		ToStory();
		Program.Command("call csStory.OnShop");
		Until(() => Application.loadedLevelName == "Shop");
		_logFrom = EngineLoop.Log.Count;
		Until(() => GameObject.Find("GemItem0001") != null);
		Assert.Equal(8, Object.FindObjectsOfType<csShopGemListItem>().Length);	// t_coins on sale

		Program.Command("call csShopPage.OnTabItem");
		Until(() => GameObject.Find("ItemItem0000") != null);
		Assert.Equal(100, C.GM().GameInfo.StatusInfo.Coin);
		Program.Command("tap ItemItem0000");	// "5 tickets" for 100 coins
		Program.Command("call csPopup.OnYes");
		Until(() => C.GM().GameInfo.StatusInfo.Coin != 100);
		Assert.Equal(0, C.GM().GameInfo.StatusInfo.Coin);

		Program.Frames(10);	// the question closes
		Program.Command("call csPopup.OnOk");	// the thanks
		Until(() => Object.FindObjectOfType<csPopup>() == null && GameObject.Find("ItemItem0000") != null);
		Program.Command("tap ItemItem0000");
		Program.Command("call csPopup.OnYes");	// "not enough coins: buy some?"
		Assert.NotNull(Object.FindObjectOfType<csShopGem>());	// the coin tab instead
		Assert.Null(Object.FindObjectOfType<csShopItem>());
		Program.Frames(30);
		Assert.Equal(0, C.GM().GameInfo.StatusInfo.Coin);
		NoException();
	}

	// From the story's menu to the missions page, which shows the server's mission.
	[Fact]
	public void MissionPageShowsTheServersMission()
	{
		ToStory();
		Program.Command("call csStory.OnMoveMissionPage");
		Until(() => Application.loadedLevelName == "Mission");
		_logFrom = EngineLoop.Log.Count;
		Until(() => Object.FindObjectOfType<csMissionKaitouType1>() != null);
		UILabel label = Object.FindObjectOfType<csMissionKaitouType1>().transform.Find("_labelTEST").GetComponent<UILabel>();
		Until(() => !string.IsNullOrEmpty(label.text));

		Assert.Equal("Mission", Application.loadedLevelName);
		Assert.Equal("Find the key in the study.", label.text);
		NoException();
	}

	// --- the way there ---

	// A new player: the terms, the login, and on into the first story.
	void ToStory()
	{
		Until(() => Object.FindObjectOfType<csCheckTermPopup>() != null);
		Program.Command("tap _toggleCheck");
		Program.Command("call csCheckTermPopup.OnOK");
		Until(() => Object.FindObjectOfType<csStory>() != null);
		Program.Frames(10);
	}

	// No exception since the player's scene was loaded (the story's own are its own job's).
	void NoException()
	{
		Assert.DoesNotContain(EngineLoop.Log.Skip(_logFrom), line => line.StartsWith("Exception"));
	}

	static void Until(Func<bool> done)
	{
		for (int i = 0; i < 900 && !done(); i++)
			Program.Frames(1);
	}
}
