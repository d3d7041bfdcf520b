using System;
using System.IO;
using System.Threading;
using Prime31;
using UnityEngine;
using Xunit;

// Buying coins as the player meets it in the shop's coin tab, against the store stand-in
// (which answers unpaid unless the test lets a purchase through) and the server stand-in: the receipt
// is kept until the server has credited it, the retries at login, and the age and limit check.
public class BillingTests : IDisposable
{
	private static readonly GameServer Server = GameServer.Start();

	private readonly string _dir = Path.Combine(Path.GetTempPath(), "billing-" + Guid.NewGuid().ToString("N"));
	private readonly csGameManager _gm;
	private int _completed, _invalid, _closed;

	public BillingTests()
	{
		EngineLoop.Reset();
		Application.persistentDataPath = _dir;
		C.ServerUrl = Server.Url;
		Program.RegisterTables();
		new GameObject("MainRoot").tag = "MainRoot";
		_gm = new GameObject("Scene").AddComponent<csSceneBase>().GM;
		// The tables as the resource download leaves them (Documents/XML/<name>.zxt, base64).
		Directory.CreateDirectory(Path.Combine(_dir, "XML"));
		foreach (string name in new[] { "t_coins", "t_string" })
			File.WriteAllText(Path.Combine(_dir, "XML", name + ".zxt"),
				Convert.ToBase64String(File.ReadAllBytes(Path.Combine(DataXml(), name + ".xml"))));
		_gm.loadStrings();
		_gm.GameInfo.UserInfo.Age = "20";
		_gm.GameInfo.UserInfo.PayPossibleLimit = 10000;
		_gm.BuyCoin.evCompleteBuyPop += () => _completed++;
		_gm.BuyCoin.evInvalidBuyPop += () => _invalid++;
		_gm.BuyCoin.evClose += () => _closed++;
		EngineLoop.RunFrame();
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		C.ServerUrl = "http://127.0.0.1/";
		if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
	}

	private static string DataXml()
	{
		for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (Directory.Exists(Path.Combine(dir.FullName, "data", "XML"))) return Path.Combine(dir.FullName, "data", "XML");
		throw new DirectoryNotFoundException("data/XML");
	}

	private static void runUntil(Func<bool> done)
	{
		for (int i = 0; i < 2000 && !done(); i++) {
			EngineLoop.RunFrame();
			Thread.Sleep(5);
		}
	}

	// The shop's coin tab with its rows from the server; the player taps the row of the 100-coin pack.
	private static void tapCoinRow(Action beforeTap = null)
	{
		csAssistFunc.LoadResObj(C.MAINROOT(), "Prefabs/Shop/ShopGem");
		GameObject row = null;
		runUntil(() => (row = GameObject.Find("GemItem0001")) != null);
		if (beforeTap != null) beforeTap();
		row.SendMessage("OnClick");
	}

	[Fact]
	public void UnpaidStore_RefusesThePurchaseAndCreditsNothing()
	{
		tapCoinRow();
		Assert.True(_gm.BuyCoin.IsWorking);
		runUntil(() => !_gm.BuyCoin.IsWorking);

		Assert.Equal(1, _invalid + _closed);
		Assert.Equal(0, _completed);
		Assert.Equal(0, _gm.GameInfo.StatusInfo.Coin);
		Assert.False(PaymentChacker.ProductInfoCheck());
	}

	[Fact]
	public void DeliveredPurchase_IsStoredSentCreditedAndItsReceiptRemoved()
	{
		GoogleIAB.DeliverNextPurchase();
		tapCoinRow();

		runUntil(() => PaymentChacker.ProductInfoCheck());
		Assert.Equal("coin_100", PaymentChacker.StrProductIdentifier);
		Assert.Equal(0, _gm.GameInfo.StatusInfo.ChargeCoin);
		runUntil(() => !_gm.BuyCoin.IsWorking);

		Assert.Equal(1, _completed);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<csBottomMessagePop>());	// the shop's thanks
		Assert.Equal(100, _gm.GameInfo.StatusInfo.ChargeCoin);
		Assert.False(PaymentChacker.ProductInfoCheck());
		Assert.False(PaymentChacker.IsSuspendedPayment);	// consumed at the store
	}

	// A paid purchase whose receipt did not reach the server keeps it; after the next login the player's
	// OK on csLoginPage's message sends it again (sendPopupRetry).
	[Fact]
	public void StoredReceipt_IsSentAgainAtLogin()
	{
		GoogleIAB.DeliverNextPurchase();
		tapCoinRow(() => C.ServerUrl = "http://127.0.0.1:1/");
		runUntil(() => !_gm.BuyCoin.IsWorking);
		Assert.Equal(1, _invalid);
		Assert.True(PaymentChacker.ProductInfoCheck());

		C.ServerUrl = Server.Url;
		_gm.BuyCoin.sendPopupRetry();
		runUntil(() => !_gm.BuyCoin.IsWorking);

		Assert.Equal(1, _completed);
		Assert.Equal(100, _gm.GameInfo.StatusInfo.ChargeCoin);
		Assert.False(PaymentChacker.ProductInfoCheck());
		Assert.False(PaymentChacker.IsSuspendedPayment);
	}

	// A purchase marked as credited but not consumed, which the store no longer holds, just ends.
	[Fact]
	public void ConsumeRetry_WithNothingHeld_ClearsTheMark()
	{
		PaymentChacker.IsSuspendedPayment = true;
		_gm.BuyCoin.consumeRetry();
		runUntil(() => !_gm.BuyCoin.IsWorking);

		Assert.Equal(1, _invalid);
		Assert.False(PaymentChacker.IsSuspendedPayment);
	}

	// With no age stored the age popup opens; a price over the limit is refused with SH000026. Either way
	// the store is not asked.
	[Theory]
	[InlineData("", 0, typeof(csAgeVerificationPopup))]
	[InlineData("20", 100, typeof(csPopup))]
	public void AgeAndLimit_RefuseThePriceBeforeTheStore(string age, int limit, Type popup)
	{
		_gm.GameInfo.UserInfo.Age = age;
		_gm.GameInfo.UserInfo.PayPossibleLimit = limit;

		tapCoinRow();

		Assert.False(_gm.BuyCoin.IsWorking);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(popup));
		EngineLoop.RunFrames(3);
		Assert.Equal(0, _completed + _invalid + _closed);
	}
}
