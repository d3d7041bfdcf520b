using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The shop, the gacha and the missions page as the player meets them: the shop and the gacha from the story
// map's buttons (a returning player's), the missions page from the story's menu (the only way there). The lists,
// the sales, the missions and the draws are the server stand-in's.
public class JobShopTests : GameTest
{
	// The shop lists the server's coin packs; the tickets are bought with coins that the server charges. When
	// the coins run short, the next try offers the coin tab instead, where buying coins asks the age first and
	// then the store, which answers unpaid: nothing is credited.
	[Fact]
	public void ShopSellsTheTicketsForCoins()
	{
		ToStoryMap();
		Program.Command("call csStoryMapThiefViaCoverFlowController.OnMoveShop");
		Enter("Shop");
		GameRun.Until(() => GameObject.Find("GemItem0001") != null);
		Assert.Equal(8, Object.FindObjectsOfType<csShopGemListItem>().Length);	// t_coins on sale

		Program.Command("call csShopPage.OnTabItem");
		GameRun.Until(() => GameObject.Find("ItemItem0000") != null);
		Assert.Equal(200, C.GM().GameInfo.StatusInfo.Coin);	// 100, and 100 from the map's login draw
		foreach (int left in new[] { 100, 0 })
		{
			Program.Command("tap ItemItem0000");	// "5 tickets" for 100 coins
			Program.Command("call csPopup.OnYes");
			GameRun.Until(() => C.GM().GameInfo.StatusInfo.Coin == left);
			Assert.Equal(left, C.GM().GameInfo.StatusInfo.Coin);

			Program.Frames(10);	// the question closes
			Program.Command("call csPopup.OnOk");	// the thanks
			GameRun.Until(() => GameRun.Popups().Length == 0 && GameObject.Find("ItemItem0000") != null);
		}
		Program.Command("tap ItemItem0000");
		Program.Command("call csPopup.OnYes");	// "not enough coins: buy some?"
		Assert.NotNull(Object.FindObjectOfType<csShopGem>());	// the coin tab instead
		Assert.Null(Object.FindObjectOfType<csShopItem>());
		Program.Frames(30);
		Assert.Equal(0, C.GM().GameInfo.StatusInfo.Coin);

		Program.Command("tap GemItem0001");	// 100 coins
		Program.Command("call csAgeVerificationPopup.OnSelectYear");
		Program.Frames(2);
		Program.Command("call csSelectAgePopup.OnSelected");	// the wheels' first rows: January 1985
		Program.Command("call csAgeVerificationPopup.OnOK");
		GameRun.Until(() => C.GM().GameInfo.UserInfo.Age != "");	// the server's answer
		Program.Frames(10);
		Program.Command("call csPopup.OnOk");
		Program.Frames(10);
		Program.Command("tap GemItem0001");
		Assert.True(C.GM().BuyCoin.IsWorking);
		GameRun.Until(() => !C.GM().BuyCoin.IsWorking);
		Assert.Equal(0, C.GM().GameInfo.StatusInfo.Coin);
		Assert.False(PaymentChacker.ProductInfoCheck());	// no receipt to send
		NoException();
	}

	// The gacha's mission tab pays the ticket of the mission cleared by reading the first scene; the ticket
	// buys a stardust draw, whose coin the server adds.
	[Fact]
	public void GachaDrawsWithTheTicketOfAMission()
	{
		ToStoryMap();
		Program.Command("call csStoryMapThiefViaCoverFlowController.OnMoveGacha");
		Enter("Gacha");
		ItemInfoThief items = C.GM().GameInfo.getItemInfo<ItemInfoThief>();
		Assert.Equal(0, items.StardustTicket);

		Program.Command("call csGachaThiefMainPage.OnAddTicket");	// the mission tab
		GameRun.Until(() => Object.FindObjectsOfType<csGachaThiefTabMissionItem>().Length == 3);	// t_gacha_mission
		Program.Command("call csGachaThiefMissionPage.OnReceiveAll");
		GameRun.Until(() => items.StardustTicket == 1);
		Program.Command("call csGachaThiefMissionPage.OnClose");
		GameRun.Until(() => Object.FindObjectOfType<csGachaThiefMissionPage>() == null);
		Assert.True(GameObject.Find("_buttonSingle").GetComponent<UIButton>().isEnabled);

		Program.Command("call csGachaThiefMainPage.OnPlayStardustSingle");
		Program.Command("call csPopup.OnYes");
		GameRun.Until(() => Object.FindObjectOfType<csThiefGachaStardustPopop>() != null);
		csThiefGachaStardustPopop draw = Object.FindObjectOfType<csThiefGachaStardustPopop>();
		GameRun.Until(() => draw.transform.Find("_spriteHowToMessageFrame").GetComponent<UISprite>().alpha > 0);
		Program.Command("call csThiefGachaStardustPopop.OnSkipHowTo");
		GameRun.Until(() => draw.transform.Find("_widgetRouletteStopButton").gameObject.activeSelf);
		Program.Command("call csThiefGachaStardustPopop.OnStopRoulette");
		for (int i = 0; i < 300 && draw.transform.Find("_labelStardustResultMultiTitle").GetComponent<UILabel>().alpha < 1; i++)
			EngineLoop.RunFrame();	// the roulette slows down to the result, the card turns up
		Program.Command("call csThiefGachaStardustPopop.OnOKResultMulti");
		GameRun.Until(() => draw == null);

		Assert.Equal(0, items.StardustTicket);
		Assert.Equal(201, C.GM().GameInfo.StatusInfo.Coin);	// 100, the login draw's 100, this draw's 1
		NoException();
	}

	// From the story's menu to the missions page, which shows the mission of the player's stage (t_mission).
	[Fact]
	public void MissionPageShowsTheServersMission()
	{
		_dir = Path.Combine(Path.GetTempPath(), "shop-" + Guid.NewGuid().ToString("N"));
		EngineLoop.Reset();
		_server = Program.Start(_dir);
		GameRun.Until(() => Object.FindObjectOfType<csCheckTermPopup>() != null);
		Program.Command("tap _toggleCheck");
		Program.Command("call csCheckTermPopup.OnOK");
		GameRun.Until(() => Object.FindObjectOfType<csStory>() != null);
		Program.Command("call csStory.OnMoveMissionPage");
		Enter("Mission");
		GameRun.Until(() => Object.FindObjectOfType<csMissionKaitouType1>() != null);
		UILabel label = Object.FindObjectOfType<csMissionKaitouType1>().transform.Find("_labelTEST").GetComponent<UILabel>();
		GameRun.Until(() => !string.IsNullOrEmpty(label.text));

		Assert.Equal("Find who sent the letter.", label.text);	// 01_01_01's start_content
		NoException();
	}

	// --- the way there ---

	// A returning player at the story map (its login draw done).
	void ToStoryMap()
	{
		_dir = GameRun.ReturningPlayerDir();
		_server = GameRun.StartAtStoryMap(_dir);
	}

	void Enter(string scene)
	{
		GameRun.Until(() => Application.loadedLevelName == scene);
		Assert.Equal(scene, Application.loadedLevelName);
	}
}
