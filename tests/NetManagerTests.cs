/*
 * Each test builds a bare csGameManager, not one created through a scene, and an owner object
 * whose lifetime governs the callbacks. The outcome of one request is recorded in _got, prefixed
 * by which callback ran. send starts a request, runUntil pumps frames until a condition holds, and
 * read parses the reply after the prefix, so every test sends, waits, then asserts. The server is
 * a static shared by all tests of the class, and C.ServerUrl, which one test points at a closed
 * port, is set back in Dispose.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The network client's rules against the server stand-in started in-process: each family of requests
// reaches its answer, a failed result goes to onError when there is one (else to onReceive), a transport
// failure goes to onError or the error popup, the loading overlay covers foreground requests only, and
// the callbacks of a destroyed owner are dropped.
public class NetManagerTests : IDisposable
{
	private static readonly GameServer Server = GameServer.Start();

	private readonly string _dir = Path.Combine(Path.GetTempPath(), "net-" + Guid.NewGuid().ToString("N"));
	private readonly csGameManager _gm;
	private readonly GameObject _owner;
	/// <summary>
	/// Null until a callback runs, then "receive:" or "error:" followed by the raw reply text.
	/// </summary>
	private string _got;

	public NetManagerTests()
	{
		EngineLoop.Reset();
		Application.persistentDataPath = _dir;
		C.ServerUrl = Server.Url;
		new GameObject("MainRoot").tag = "MainRoot";
		Program.RegisterTables();
		_gm = new GameObject().AddComponent<csGameManager>();
		_owner = new GameObject("owner");
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		C.ServerUrl = "http://127.0.0.1/";
		if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
	}

	private void send(csNetManager.Url_Type type, bool withOnError, params string[] keyValues)
	{
		_got = null;
		// When withOnError is false the onError argument is null, and the cast gives the
		// conditional expression its delegate type.
		_gm.NetMgr.SendPacket(keyValues, type, _owner, (t, s) => { _got = "receive:" + s; return true; },
			withOnError ? (t, s) => { _got = "error:" + s; return true; } : (Func<csNetManager.Url_Type, string, bool>)null);
	}

	// Runs frames until the request has been answered (the last one ends the loading overlay) or 10 s.
	private void runUntil(Func<bool> done)
	{
		// Leaves without failing when done never holds, so a timeout shows up as a wrong value in
		// the asserts that follow.
		for (int i = 0; i < 2000 && !done(); i++) {
			EngineLoop.RunFrame();
			Thread.Sleep(5);
		}
	}

	private static string read(string got, params object[] path)
	{
		// Skips past the first colon, the callback prefix, so the rest parses as JSON; with no
		// colon IndexOf gives -1 and the whole text is parsed.
		return jsoUtil.jsoStringRead(new JSONObject(got.Substring(got.IndexOf(':') + 1)), path);
	}

	/// <summary>
	/// An empty key sends no parameters, otherwise one key/value pair. The gacha row's empty field
	/// expects the error callback and reads "" from res_data under an empty key.
	/// </summary>
	[Theory]
	[InlineData(csNetManager.Url_Type.ResourceLastVersion, "", "", "last_version_cnt", "2")]	// master and anim
	[InlineData(csNetManager.Url_Type.UserLoginWithoutId, "", "", "new_id", "Y")]
	[InlineData(csNetManager.Url_Type.MyGetHp, "", "", "hp", "5")]
	[InlineData(csNetManager.Url_Type.STGetScenario, "stage_id", "01_01_01", "sce_master_id", "01_01_01_01_01")]
	[InlineData(csNetManager.Url_Type.DoubtStartDoubt, "sce_stage_id", "01_01_01", "next_doubt_id", "1")]
	[InlineData(csNetManager.Url_Type.GachaGetLoginGachaStatus, "", "", "", "")]
	[InlineData(csNetManager.Url_Type.ShopBuyDirectItem, "item_id", "10000", "hp", "6")]
	[InlineData(csNetManager.Url_Type.NoticeGetNotice, "", "", "notice_list_cnt", "2")]
	public void EachFamily_GetsItsAnswer(csNetManager.Url_Type type, string key, string value, string field, string expected)
	{
		send(type, true, key.Length > 0 ? new[] { key, value } : new string[0]);
		runUntil(() => _got != null);

		// The login gacha not yet drawn today answers a failed result, which the client takes as "draw".
		Assert.StartsWith(field.Length > 0 ? "receive:" : "error:", _got);
		Assert.Equal(expected, read(_got, "res_data", field));
	}

	[Fact]
	public void Requests_CarryTheDeviceIdentity()
	{
		// Sent without onError; the second login from the same device reports new_id "N" and the
		// same user_id as the first.
		send(csNetManager.Url_Type.UserLoginWithoutId, false);
		runUntil(() => _got != null);
		string userId = read(_got, "res_data", "user_id");
		send(csNetManager.Url_Type.UserLoginWithoutId, false);
		runUntil(() => _got != null);

		Assert.Equal("N", read(_got, "res_data", "new_id"));
		Assert.Equal(userId, read(_got, "res_data", "user_id"));
	}

	[Theory]
	[InlineData(true, "error:")]
	[InlineData(false, "receive:")]
	public void FailedResult_GoesToOnError_ElseToOnReceive(bool withOnError, string expected)
	{
		// An unknown serial code gives a failed result with a non-empty message, which reaches
		// onReceive when no onError is given.
		send(csNetManager.Url_Type.MyTrySerialCode, withOnError, "serialcode", "NOPE");
		runUntil(() => _got != null);

		Assert.StartsWith(expected, _got);
		Assert.NotEqual(string.Empty, read(_got, "res_message"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TransportFailure_GoesToOnError_ElseToTheErrorPopup(bool withOnError)
	{
		// Port 1 on the loopback address gives a transport failure rather than a reply, so the
		// wait ends on either a callback or a popup.
		C.ServerUrl = "http://127.0.0.1:1/";
		send(csNetManager.Url_Type.MyGetHp, withOnError);
		runUntil(() => _got != null || UnityEngine.Object.FindObjectOfType<csPopup>() != null);

		if (withOnError) {
			Assert.StartsWith("error:", _got);
			// Substring(6) drops "error:" (6 characters); the client hands onError a reply of its
			// own making, with a failed result and a message.
			Assert.False(jsoUtil.jsoResultCheck(new JSONObject(_got.Substring(6))));
			Assert.NotEqual(string.Empty, read(_got, "res_message"));
		} else {
			Assert.Null(_got);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<csPopup>());
		}
	}

	[Theory]
	[InlineData(false, true)]
	[InlineData(true, false)]
	public void LoadingOverlay_CoversForegroundRequestsUntilAnswered(bool background, bool loadingWhileWaiting)
	{
		_got = null;
		Func<csNetManager.Url_Type, string, bool> onReceive = (t, s) => { _got = s; return true; };
		if (background)
			_gm.NetMgr.SendBackgroundPacket(new string[0], csNetManager.Url_Type.MyGetHp, _owner, onReceive, onReceive);
		else
			_gm.NetMgr.SendPacket(new string[0], csNetManager.Url_Type.MyGetHp, _owner, onReceive);
		// Read right after sending, before any frame runs, so it shows whether the request raised
		// the overlay at once.
		bool loading = _gm.IsLoading;
		runUntil(() => _got != null);
		// One more frame after the answer lets the overlay come down before IsLoading is checked
		// again.
		EngineLoop.RunFrame();

		Assert.Equal(loadingWhileWaiting, loading);
		Assert.False(_gm.IsLoading);
	}

	[Fact]
	public void DestroyedOwner_GetsNoCallback()
	{
		send(csNetManager.Url_Type.MyGetHp, true);
		// The owner is destroyed before the first frame. The wait then follows IsLoading instead
		// of _got, and five extra frames give any late callback a chance to run.
		UnityEngine.Object.Destroy(_owner);
		EngineLoop.RunFrame();
		runUntil(() => !_gm.IsLoading);
		EngineLoop.RunFrames(5);

		Assert.Null(_got);
	}
}
