using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The thief title's jobs that were found stopped, as a player meets them from the start: the story's menu, the
// moving device, HP bought with coins, the side stories, the review and share popups, the login draw and the age.
public class JobThiefFaultsTests : GameTest
{

	// The story's menu: the page's menu button shows and opens it (the story waits while it is open), it closes and
	// hides again, and its map button takes the player to the map.
	[Fact]
	public void StorysMenuOpensClosesAndGoesToTheMap()
	{
		NewPlayer();
		GameRun.Until(() => Object.FindObjectOfType<csTutorial>() != null);	// the first story, its tutorial begun
		Program.Command("tap BtnMenu");
		csStoryMenuThief menu = Object.FindObjectOfType<csStoryMenuThief>();
		Assert.True(Story().OptionMenu.IsOpen);
		Assert.False(Story().checkUpdateActionEnable());
		GameRun.Until(() => !menu.animation.isPlaying);

		Program.Command("tap BtnMenu");
		GameRun.Until(() => Object.FindObjectOfType<csStoryMenuThief>() == null);
		Assert.Null(Object.FindObjectOfType<csStoryMenuThief>());
		Assert.False(menu.IsOpen);
		Assert.Equal(-2, menu.transform.Find("_panel").GetComponent<UIPanel>().depth);
		Assert.True(Story().checkUpdateActionEnable());

		Program.Command("tap BtnMenu");
		Program.Command("call csStoryMenuThief.OnMap");
		GameRun.Until(() => Application.loadedLevelName == "StoryMap");
		Assert.Equal("StoryMap", Application.loadedLevelName);
		NoException();
	}

	// The old device issues its transfer code; a new device (on the same server) enters it and, in the same run,
	// logs in again as the old device's user.
	[Fact]
	public void MovedDeviceLogsInAsTheMovedUser()
	{
		NewPlayer();
		ToHelp();
		string oldUser = C.GM().GameInfo.UserInfo.UserID;
		Program.Command("call csHelpPage.OnMoveDevice");
		Type("inputAuthPass", "1234");
		Program.Command("call csMoveDevicePage.OnOk");
		GameRun.Until(() => GameRun.Popups().Any(p => p.lbMessage.GetComponent<UILabel>().text == "Copied."));
		EngineLoop.Reset();
		_server.Stop();	// the server keeps its users for the next device

		string oldDir = _dir;
		_dir = GameRun.NewDir();
		Directory.CreateDirectory(_dir);
		File.Copy(Path.Combine(oldDir, "server.json"), Path.Combine(_dir, "server.json"));
		Directory.Delete(oldDir, true);
		NewPlayer();
		ToHelp();
		Assert.NotEqual(oldUser, C.GM().GameInfo.UserInfo.UserID);
		Program.Command("call csHelpPage.OnMoveDeviceTop");
		Program.Command("call csMoveDeviceTop.OnMoveDevicePopup");
		Type("inputAuthCode", (long.Parse(oldUser) + 666666666).ToString());
		Type("inputAuthPass", "1234");
		Program.Command("call csMoveDevicePopup.OnOk");
		GameRun.Until(() => GameRun.Popups().Length == 1 && GameRun.Popups()[0].lbMessage.GetComponent<UILabel>().text == "Move the data to this device?");
		Program.Command("tap imgbtnOk");
		GameRun.Until(() => Application.loadedLevelName == "Login");
		GameRun.Until(() => C.GM().GameInfo.UserInfo.UserID != "");

		Assert.Equal(oldUser, C.GM().GameInfo.UserInfo.UserID);
		NoException();
	}

	// The first season's end opens its side story: the result offers it, the map's another-story page lists it, it is
	// played and ended with what it unlocked, and the list shows it read.
	[Fact]
	public void SideStoryOpenedBySeasonEndIsListedPlayedAndEnded()
	{
		ToSeasonResult();
		Program.Command("tap SideItem1");
		GameRun.Until(() => Object.FindObjectOfType<csAnotherStoryListItem>() != null || csThiefStarLoginPopop.IsActive);
		if (csThiefStarLoginPopop.IsActive)
			GameRun.LoginDraw();
		GameRun.Until(() => Object.FindObjectOfType<csAnotherStoryListItem>() != null);
		csAnotherStoryListItem item = Object.FindObjectOfType<csAnotherStoryListItem>();
		Assert.Equal("Side Story 1", item.StoryLabel.text);
		Assert.False(item.AnotherMasterData.IsLocked);
		Assert.True(item.AnotherMasterData.IsNew);
		Transform badges = Object.FindObjectOfType<csStoryMapThiefViaCoverFlowController>().transform;
		Assert.Equal("1", badges.Find("_badgeSideStory/_label").GetComponent<UILabel>().text);	// the side story unread
		Assert.Equal("1", badges.Find("_badgeHelp/_label").GetComponent<UILabel>().text);	// the notice with a present

		Program.Command("call csAnotherStoryListItem.OnPressedThumbnailPlayButton");
		GameRun.Until(() => Story() != null && Story().Row.Idx == 1);
		Assert.Equal("The night before the theft, the thief walked past the gallery twice.", Story().Row.Content);
		Until(() => Object.FindObjectOfType<csStoryThiefCharaInfoGetPopup>() != null, Tap);	// the end: what it unlocked
		GameRun.Until(() => Object.FindObjectOfType<csStoryThiefCharaInfoGetPopup>().transform.Find("_labelTestimony").GetComponent<UILabel>().text != "");
		Assert.Equal(csGameManager.GetString("ST000031").Replace("@d", "1"), Object.FindObjectOfType<csStoryThiefCharaInfoGetPopup>().transform.Find("_labelTestimony").GetComponent<UILabel>().text);
		GameRun.Until(() => Application.loadedLevelName == "StoryMap" && Object.FindObjectOfType<csAnotherStoryListItem>() != null);	// the map's side view again

		Assert.False(Object.FindObjectOfType<csAnotherStoryListItem>().AnotherMasterData.IsUnRead);
		Assert.Contains(Object.FindObjectsOfType<csStoryMapThiefViaCoverFlowItem>(), i => i.StageData.IsCurrent);	// the server's focus stage
		NoException();
	}

	// HP bought with coins from the shop: the server charges what the popup shows, a coin a ticket, so both sides
	// keep the same coins (the returning player's 100 and the login draw's 100, less 5). Help's coin history lists
	// the coins got, not the spend.
	[Fact]
	public void HpBoughtWithCoinsCostsWhatThePopupShows()
	{
		ToShop();
		Program.Command("call csShopPage.RepairHp");
		GameRun.Until(() => Object.FindObjectOfType<csCoinToHpFromShopPopup>() != null);
		Program.Frames(2);
		Program.Command("call csCoinToHpFromShopPopup.OnChange");
		Program.Command("call csPopup.OnYes");
		GameRun.Until(() => C.GM().GameInfo.StatusInfo.Coin != 200);

		Assert.Equal("1", GameRun.DrawTitle);	// the draw's card: a hundred
		Assert.Equal(195, C.GM().GameInfo.StatusInfo.Coin);
		Assert.Contains("\"free_coin\":\"195\"", Post("MyGetHp"));

		Program.Command("call csShopPage.OnPrev");
		GameRun.Until(() => Application.loadedLevelName == "StoryMap" && Object.FindObjectOfType<csStoryMapThiefViaCoverFlowPage>() != null);
		Program.Command("call csStoryMapThiefViaCoverFlowController.OnHelp");
		GameRun.Until(() => Application.loadedLevelName == "Help");
		Program.Command("call csHelpPage.OnTabQuestion");
		GameRun.Until(() => GameObject.Find("HelpQuestionItem0002") != null);
		Program.Command("tap HelpQuestionItem0002");	// its answer is the coin history
		GameRun.Until(() => GameObject.Find("_labelHistory") != null && GameObject.Find("_labelHistory").GetComponent<UILabel>().text != "");
		Assert.Equal("100 coin(s), valid until 9999/12/31\n100 coin(s), valid until 9999/12/31\n", GameObject.Find("_labelHistory").GetComponent<UILabel>().text);
		NoException();
	}

	// The map offers the share once and the review once (the server's offers by the player's progress): the share
	// popup (its reward, a stardust ticket, told) shares and closes, its mission is told cleared, the review popup is put off, and the map offers nothing more.
	[Fact]
	public void MapOffersShareAndReviewOnceEach()
	{
		ToSeasonResult();
		Program.Command("tap BtnStoryMap");
		GameRun.Until(() => Object.FindObjectOfType<csShareSnsPopup>() != null || csThiefStarLoginPopop.IsActive);
		if (csThiefStarLoginPopop.IsActive)
			GameRun.LoginDraw();
		GameRun.Until(() => Object.FindObjectOfType<csShareSnsPopup>() != null);
		Program.Frames(2);
		Assert.Equal("Share to get 1 stardust ticket(s).", Object.FindObjectOfType<csShareSnsPopup>().transform.Find("_labelMessage").GetComponent<UILabel>().text);
		Program.Command("call csShareSnsPopup.OnLine");
		EngineLoop.Pause(true);	// off to LINE and back, which reports no result on Android: taken as shared
		EngineLoop.Pause(false);
		GameRun.Until(() => Object.FindObjectOfType<csShareSnsPopup>() == null);
		Assert.Null(Object.FindObjectOfType<csShareSnsPopup>());

		ReenterMap();	// the share cleared the share mission, which the map tells first
		GameRun.Until(() => GameRun.Popups().Length > 0);
		Assert.Equal("Completed: Share the game", GameRun.Popups()[0].lbMessage.GetComponent<UILabel>().text);
		Program.Command("call csPopup.OnNo");
		ReenterMap();
		GameRun.Until(() => Object.FindObjectOfType<csReviewPleasePopup>() != null);
		Assert.NotNull(Object.FindObjectOfType<csReviewPleasePopup>());
		Program.Frames(2);
		Program.Command("call csReviewPleasePopup.OnNoReview");
		GameRun.Until(() => Object.FindObjectOfType<csReviewPleasePopup>() == null);

		ReenterMap();
		Program.Frames(30);
		Assert.Null(Object.FindObjectOfType<csShareSnsPopup>());
		Assert.Null(Object.FindObjectOfType<csReviewPleasePopup>());
		NoException();
	}

	// The age asked before the first purchase of coins is kept by the server: after a restart the coins go straight
	// to the store.
	[Fact]
	public void AgeIsAskedOnce()
	{
		ToShop();
		GameRun.Until(() => GameObject.Find("GemItem0001") != null);
		Program.Command("tap GemItem0001");
		Program.Command("call csAgeVerificationPopup.OnSelectYear");
		Program.Frames(2);
		Program.Command("call csSelectAgePopup.OnSelected");	// the wheels' first rows: January 1985
		Program.Command("call csAgeVerificationPopup.OnOK");
		GameRun.Until(() => C.GM().GameInfo.UserInfo.Age != "");

		EngineLoop.Reset();
		_server.Stop();
		_server = GameRun.StartAtStoryMap(_dir);	// the next start
		Assert.NotEqual("", C.GM().GameInfo.UserInfo.Age);
		Program.Command("call csStoryMapThiefViaCoverFlowController.OnMoveShop");
		GameRun.Until(() => GameObject.Find("GemItem0001") != null);
		Program.Command("tap GemItem0001");

		Assert.Null(Object.FindObjectOfType<csAgeVerificationPopup>());
		Assert.True(C.GM().BuyCoin.IsWorking);	// on to the store
		NoException();
	}

	// --- the way there ---

	// A new player: the terms agreed, on into the first story.
	void NewPlayer()
	{
		EngineLoop.Reset();
		_server = Program.Start(_dir);
		Terms();
	}

	// A returning player in the shop, from the map's button.
	void ToShop()
	{
		_dir = GameRun.ReturningPlayerDir();
		_server = GameRun.StartAtStoryMap(_dir);
		Program.Command("call csStoryMapThiefViaCoverFlowController.OnMoveShop");
		GameRun.Until(() => Application.loadedLevelName == "Shop");
	}

	// Away from the map (to the shop) and back to it: the map asks the server for its state again.
	static void ReenterMap()
	{
		Program.Command("call csStoryMapThiefViaCoverFlowController.OnMoveShop");
		GameRun.Until(() => Application.loadedLevelName == "Shop");
		Program.Frames(10);
		Program.Command("call csShopPage.OnPrev");
		GameRun.Until(() => Application.loadedLevelName == "StoryMap" && Object.FindObjectOfType<csStoryMapThiefViaCoverFlowPage>() != null);
	}

	// A new player whom the staff move on to the season's end scene, read to its end: the season's result.
	void ToSeasonResult()
	{
		NewPlayer();
		GameRun.Until(() => Application.loadedLevelName == "LoadStory");
		Post("StaffJumpScene", "sce_master_id", "01_01_02_01_01");
		EngineLoop.Reset();
		_server.Stop();
		_server = Program.Start(_dir);	// the player comes back, into that scene
		GameRun.Until(() => Story() != null && Story().Row.Idx == 1);
		Until(() => Object.FindObjectOfType<csStoryResultThiefSeason>() != null, Tap);
		Program.Frames(2);	// its fade-in starts
		GameRun.Until(() => Object.FindObjectOfType<csStoryResultThiefSeason>().GetComponent<UIPanel>().alpha == 1);
		Program.Frames(2);	// its fade-in ends, and its buttons take taps
	}

	// From the story's menu, the help scene.
	static void ToHelp()
	{
		GameRun.Until(() => Application.loadedLevelName == "Story");
		Program.Command("call csStory.OnHelp");
		GameRun.Until(() => Object.FindObjectOfType<csHelpPage>() != null);
	}
}
