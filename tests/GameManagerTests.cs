/*
 * Drives a real csGameManager inside the test process. A static field starts one in-process game
 * server for the class. The constructor points C.ServerUrl at it, creates the MainRoot-tagged
 * object, registers the tables and six scene names, then builds the manager as the first scene
 * does and runs one frame. Scene tests read eSceneState and SwapData straight after each move,
 * while the loaded level name is checked only after a frame. Reply tests feed server-shaped JSON
 * into the static jsoParsing methods and read the results off _gm.GameInfo. Only the user-status
 * test sends a real request and pumps frames until its callback runs.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The GameManager's jobs: moving between scenes with the back stack, the local strings shown before the
// download, and applying the server's replies (as the server stand-in shapes them) to the game info.
public class GameManagerTests : IDisposable
{
	/// <summary>
	/// A static readonly field is initialised once per class, so every test instance shares this
	/// server and nothing here stops it.
	/// </summary>
	private static readonly GameServer Server = GameServer.Start();

	private readonly string _dir = Path.Combine(Path.GetTempPath(), "gamemanager-" + Guid.NewGuid().ToString("N"));
	private readonly csGameManager _gm;

	public GameManagerTests()
	{
		EngineLoop.Reset();
		Application.persistentDataPath = _dir;
		C.ServerUrl = Server.Url;
		new GameObject("MainRoot").tag = "MainRoot";
		Program.RegisterTables();
		// Each scene the tests move to is registered with an empty loader, so a move can load it
		// without building any scene content.
		foreach (string name in new[] { "StoryMap", "Shop", "Help", "Gacha", "TopPage", "StoryResult" }) {
			EngineLoop.RegisterScene(name, () => { });
		}
		// As the first scene does: its csSceneBase creates the GameManager from the prefab.
		_gm = new GameObject("Scene").AddComponent<csSceneBase>().GM;
		EngineLoop.RunFrame();	// its parts start
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		// Sets C.ServerUrl back after each test, since the constructor pointed it at this class's
		// server.
		C.ServerUrl = "http://127.0.0.1/";
		if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
	}

	[Fact]
	public void MoveScene_KeepsTheSceneToGoBackTo()
	{
		var map = new csStoryMapThiefSwapData(csGameManager.SceneState.NONE, 8, 0);
		var shop = new csSceneSwapData(csGameManager.SceneState.STORY_MAP, 0, 8);
		// Only MoveScene pushes: the move to SHOP pushes STORY_MAP, and the move to HELP pushes
		// SHOP. The NoStack move to GACHA pushes HELP nowhere, so back goes to SHOP and then to
		// STORY_MAP, each time with its own swap data.
		_gm.MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, map);
		_gm.MoveScene(csGameManager.SceneState.SHOP, shop);
		_gm.MoveScene(csGameManager.SceneState.HELP);
		_gm.MoveSceneNoStack(csGameManager.SceneState.GACHA, null);	// not kept

		Assert.Equal(csGameManager.SceneState.GACHA, _gm.eSceneState);
		_gm.MovePrevScene();
		Assert.Equal(csGameManager.SceneState.SHOP, _gm.eSceneState);
		Assert.Same(shop, _gm.SwapData);
		_gm.MovePrevScene();
		Assert.Equal(csGameManager.SceneState.STORY_MAP, _gm.eSceneState);
		// CheckSwapData<T> gives the current swap data only when it is of type T, else null, as
		// the next line shows.
		Assert.Same(map, _gm.CheckSwapData<csStoryMapThiefSwapData>());
		Assert.Null(_gm.CheckSwapData<csStoryMapMoneySwapData>());

		// The level load happens in this frame, after which the loaded level name matches the
		// scene's name.
		EngineLoop.RunFrame();
		Assert.Equal(_gm.sceneName(csGameManager.SceneState.STORY_MAP), Application.loadedLevelName);
		Assert.True(_gm != null);	// kept across the scene load
	}

	[Fact]
	public void MovePrevScene_RebuildsFromPrevInitSwapData()
	{
		// csStoryResultDetectReinvestigation: the shop is left back to the result rebuilt for the stage.
		var result = new csStoryResultSwapData(csGameManager.SceneState.STORY_RESULT, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation);
		// The shop is entered with swap data whose PrevInitSwapData is set, so going back uses
		// that object, not the data STORY_RESULT was first entered with.
		var prev = new csSceneSwapData(csGameManager.SceneState.STORY_RESULT, 0, 0);
		prev.PrevInitSwapData = result;
		_gm.MoveSceneNoStack(csGameManager.SceneState.STORY_RESULT, new csSceneSwapData());
		_gm.MoveScene(csGameManager.SceneState.SHOP, prev);

		_gm.MovePrevScene();

		Assert.Equal(csGameManager.SceneState.STORY_RESULT, _gm.eSceneState);
		Assert.Same(result, _gm.SwapData);
	}

	[Theory]
	[InlineData(true, csGameManager.SceneState.STORY_MAP)]
	[InlineData(false, csGameManager.SceneState.TOPPAGE)]
	public void HomeAndTop_EmptyTheStack(bool home, csGameManager.SceneState expected)
	{
		// Both Home and Top clear the stack and leave a plain csSceneSwapData; Home lands on
		// STORY_MAP and Top on TOPPAGE.
		_gm.MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, new csStoryMapThiefSwapData(csGameManager.SceneState.NONE, 9, 0));
		_gm.MoveScene(csGameManager.SceneState.SHOP, null);
		if (home) _gm.MoveSceneHome(); else _gm.MoveSceneTop();

		Assert.Equal(expected, _gm.eSceneState);
		Assert.Equal(typeof(csSceneSwapData), _gm.SwapData.GetType());

		// Nothing kept: back goes home.
		_gm.MovePrevScene();
		Assert.Equal(csGameManager.SceneState.STORY_MAP, _gm.eSceneState);
		Assert.Equal(typeof(csSceneSwapData), _gm.SwapData.GetType());
	}

	/// <summary>
	/// A known key gives its text, an unknown key gives the key back, and an empty key gives the
	/// fixed text "key is empty".
	/// </summary>
	[Theory]
	[InlineData("ER000004", "はい")]
	[InlineData("ER000002", "通信エラーが発生しました。\n通信環境の良い所で再度お試しください。")]
	[InlineData("TE999999", "TE999999")]
	[InlineData("", "key is empty")]
	public void LocalString_IsThereBeforeTheDownload(string key, string expected)
	{
		Assert.Equal(expected, csGameManager.GetLocalString(key));
	}

	/// <summary>
	/// Wraps the given fields in a successful reply (res_code 0, empty message), the shape the
	/// jsoParsing methods read.
	/// </summary>
	private static JSONObject reply(string resData)
	{
		return new JSONObject("{\"res_code\":0,\"res_message\":\"\",\"res_data\":{" + resData + "}}");
	}

	/// <summary>
	/// Counts come as strings, as the server sends them; in ShopReply 30 free plus 12 charged coins
	/// give a Coin of 42.
	/// </summary>
	private const string kCOINS = "\"free_coin\":\"30\",\"charge_coin\":\"12\",\"can_billing_coin\":\"500\"";
	private const string kHP = "\"hp\":\"4\",\"ticket_update_time\":\"2030/01/01 10:00:00\",\"ticket_update_max_time\":\"0\"";
	private const string kITEMS = "\"stardust_ticket\":\"3\",\"user_items_cnt\":\"1\",\"user_items\":[{\"item_id\":\"10\",\"cnt\":\"2\"}],"
		+ "\"non_consumable_items_cnt\":\"1\",\"non_consumable_items\":[{\"coin_id\":\"010203\"}],"
		+ "\"package_items_cnt\":\"1\",\"package_items\":[{\"coin_id\":\"020001\",\"cnt\":\"1\"}]";

	[Fact]
	public void UserStatusFromTheServer_FillsTheGameInfo()
	{
		// As csLoginPage does with the MyGetUserState reply of a new user.
		bool received = false;
		// The callback parses the reply into the game info and sets received, which ends the loop
		// below.
		_gm.NetMgr.SendPacket(new string[0], csNetManager.Url_Type.MyGetUserState, _gm.gameObject, (type, json) => {
			csGameManager.jsoParsingUserStatus(new JSONObject(json));
			return received = true;
		});
		// Up to 2000 frames 5 ms apart, so about 10 s before the asserts run regardless.
		for (int i = 0; i < 2000 && !received; i++) {
			EngineLoop.RunFrame();
			Thread.Sleep(5);
		}

		csGameInfo info = _gm.GameInfo;
		// A new user's reply gives 100 free and 0 charged coins, and Coin is their sum, 100.
		Assert.Equal(new[] { 100, 0, 100 }, new[] { info.StatusInfo.FreeCoin, info.StatusInfo.ChargeCoin, info.StatusInfo.Coin });
		Assert.Equal(5, info.StatusInfo.HP);
		Assert.Equal("", info.StatusInfo.NextHPRecoveryDateTime);	// "0": HP is full
		Assert.Equal("01_01_01_01_01", info.CurrentStoryInfo.SceMasterId);
		Assert.Equal("01_01_01", info.CurrentStoryInfo.SeasonRouteStageNo);
		Assert.Equal("N", info.UserInfo.RegistName);	// the story asks for the name
		Assert.False(info.LoginbonusInfo.IsLoginBonus);
	}

	[Fact]
	public void ItemReply_ReplacesTheHeldLists()
	{
		// Item counts are looked up by item_id and package counts by coin_id.
		csGameManager.jsoParsingUserItem(reply(kITEMS));
		ItemInfo items = _gm.GameInfo.ItemInfo;
		Assert.Equal(2, items.getItemCount("10"));
		Assert.Contains("010003", items.NonConsumableItemsForCheck);
		Assert.Equal(1, items.getPackageItemCount("020001"));
		Assert.Equal(3, _gm.GameInfo.getItemInfo<ItemInfoThief>().StardustTicket);

		// A second reply replaces the lists outright: item 10, absent from it, reads 0 instead of
		// keeping 2, and empty lists empty the held ones.
		csGameManager.jsoParsingUserItem(reply("\"stardust_ticket\":\"0\",\"user_items_cnt\":\"1\",\"user_items\":[{\"item_id\":\"11\",\"cnt\":\"5\"}],"
			+ "\"non_consumable_items_cnt\":\"0\",\"non_consumable_items\":[],\"package_items_cnt\":\"0\",\"package_items\":[]"));
		Assert.Equal(0, items.getItemCount("10"));
		Assert.Equal(5, items.getItemCount("11"));
		Assert.Empty(items.NonConsumableItemsForCheck);
		Assert.Equal(0, items.getPackageItemCount("020001"));
	}

	[Fact]
	public void ShopReply_AppliesCoinsItemsAndHp()
	{
		// One reply applies all three groups: Coin is 30 + 12 = 42, HP is 4, canBillingCoin is
		// 500, and items are as in ItemReply.
		csGameManager.jsoParsingDirectItemCommonParameter(reply(kCOINS + "," + kITEMS + "," + kHP + ",\"paid_message\":\"\""));

		StatusInfo status = _gm.GameInfo.StatusInfo;
		Assert.Equal(new[] { 42, 4, 500 }, new[] { status.Coin, status.HP, status.canBillingCoin });
		Assert.Equal("2030/01/01 10:00:00", status.NextHPRecoveryDateTime);
		Assert.Equal(2, _gm.GameInfo.ItemInfo.getItemCount("10"));
	}
}
