/*
 * Exercises the game's small shared helpers one at a time through xUnit. The helpers covered are
 * numeric conversions, the stored-purchase record, sub-value parsing of sprite positions and
 * translate loop types, path reads on a JSON reply, and the three XML table parsers. Each test
 * instance gets its own temporary folder as Application.persistentDataPath, set after
 * EngineLoop.Reset and deleted in Dispose. Files written by writeTable therefore live only as long
 * as the test. In the table test, every file is written before the parser components are added,
 * and the asserts follow without any frame being run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// The rules the game's core helpers give the rest of the code: conversions that never throw, the
// encrypted prefs round trip, sub-value parsing, reply reads and the XML master tables.
public class CoreHelpersTests : IDisposable
{
	/// <summary>
	/// A fresh Guid in N form (32 hex digits) per instance keeps repeated or parallel runs from
	/// sharing files.
	/// </summary>
	private readonly string _dir = Path.Combine(Path.GetTempPath(), "corehelpers-" + Guid.NewGuid().ToString("N"));

	public CoreHelpersTests()
	{
		EngineLoop.Reset();
		Application.persistentDataPath = _dir;
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		// The folder exists only if a test wrote into it, hence the check; Delete with true also
		// removes the nested XML folder.
		if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
	}

	/// <summary>
	/// The rows trace the rules: "03" is 3 for all three types. "-12" and "300" fit int and float
	/// but not byte, which reads 0. "1.5" parses only as a float, so the int reads 0. Text and null
	/// give 0 everywhere.
	/// </summary>
	[Theory]
	[InlineData("03", 3, 3f, (byte)3)]
	[InlineData("-12", -12, -12f, (byte)0)]
	[InlineData("1.5", 0, 1.5f, (byte)0)]
	[InlineData("300", 300, 300f, (byte)0)]
	[InlineData("abc", 0, 0f, (byte)0)]
	[InlineData(null, 0, 0f, (byte)0)]
	public void Conversions_GiveZeroForWhatIsNotANumber(string text, int asInt, float asFloat, byte asByte)
	{
		Assert.Equal(asInt, csAssistFunc.ToInt(text));
		Assert.Equal(asFloat, csAssistFunc.ToFloat(text));
		Assert.Equal(asByte, csAssistFunc.ToByte(text));
	}

	[Fact]
	public void StoredPurchase_ReadsBackUntilCleared()
	{
		// Stores one purchase record, after which ProductInfoCheck reports it present and the
		// identifier and origin JSON read back exactly as given.
		PaymentChacker.SetPaymentInfo("coin_010203", "tx-1", "QUJD", "{\"a\":1}", true);
		Assert.True(PaymentChacker.ProductInfoCheck());
		Assert.Equal("coin_010203", PaymentChacker.StrProductIdentifier);
		Assert.Equal("{\"a\":1}", PaymentChacker.StrOrigin);

		// RemovePaymentInto clears the record, so the check turns false again.
		PaymentChacker.RemovePaymentInto();
		Assert.False(PaymentChacker.ProductInfoCheck());
	}

	/// <summary>
	/// Assigning "L(x=10,y=-20)" leaves position as "L", splits x=10 and y=-20 into SubValues and
	/// keeps the full text in orgPosition; a spec without parentheses leaves SubValues null.
	/// </summary>
	[Theory]
	[InlineData("L(x=10,y=-20)", "L", "x=10,y=-20", "L(x=10,y=-20)")]
	[InlineData("C", "C", null, "C")]
	public void SpritePosition_SplitsOffItsSubValues(string spec, string position, string subValues, string org)
	{
		SceneData.SpriteData data = new SceneData.SpriteData();
		data.position = spec;

		Assert.Equal(position, data.position);
		// SubValues is joined back as key=value pairs with commas, so the expected text follows
		// the order in which the dictionary enumerates them.
		Assert.Equal(subValues, data.SubValues == null ? null : string.Join(",", pairs(data.SubValues)));
		Assert.Equal(org, data.orgPosition);
	}

	[Fact]
	public void TranslateChain_TakesItsSubKeys()
	{
		csStoryTranslateInfo info = new csStoryTranslateInfo();
		// A loop_type of chain(up,down) yields its sub-keys in written order, and the current
		// sub-key starts at the first one.
		info.Init(new Dictionary<string, string> { { "loop_type", "chain(up,down)" } });

		Assert.Equal(new[] { "up", "down" }, info.LoopTypeSubKeys);
		Assert.Equal("up", info.CurrentSubKey);
	}

	/// <summary>
	/// One reply holding every shape the readers meet: string and number values, an array of
	/// objects, a nested object and an explicit null.
	/// </summary>
	private const string kREPLY = "{\"res_code\":0,\"res_message\":\"ok\",\"res_data\":{\"hp\":\"5\",\"coin\":12,"
		+ "\"list\":[{\"id\":\"a\"},{\"id\":\"b\"}],\"obj\":{\"k\":\"v\"},\"none\":null}}";

	/// <summary>
	/// Path elements are keys, or ints that index arrays, so {res_data, list, 1, id} reads "b". A
	/// nested object reads back as its JSON text. A missing key, index 5 of a two-item list, or
	/// null reads as "". jsoIntRead gives 0 wherever the text is not a number, yet reads the string
	/// "5" as 5.
	/// </summary>
	[Theory]
	[InlineData("ok", 0, new object[] { "res_message" })]
	[InlineData("5", 5, new object[] { "res_data", "hp" })]
	[InlineData("12", 12, new object[] { "res_data", "coin" })]
	[InlineData("b", 0, new object[] { "res_data", "list", 1, "id" })]
	[InlineData("{\"k\":\"v\"}", 0, new object[] { "res_data", "obj" })]
	[InlineData("", 0, new object[] { "res_data", "list", 5, "id" })]
	[InlineData("", 0, new object[] { "res_data", "missing", "k" })]
	[InlineData("", 0, new object[] { "res_data", "none" })]
	public void ReplyReads_FollowKeysAndIndices(string asString, int asInt, object[] path)
	{
		JSONObject jso = new JSONObject(kREPLY);

		Assert.Equal(asString, jsoUtil.jsoStringRead(jso, path));
		Assert.Equal(asInt, jsoUtil.jsoIntRead(jso, path));
	}

	/// <summary>
	/// res_code 0 passes whether it is a number or the string "0"; code 1, a missing res_code, or
	/// text that is not JSON all fail.
	/// </summary>
	[Theory]
	[InlineData("{\"res_code\":0,\"res_data\":{}}", true)]
	[InlineData("{\"res_code\":\"0\"}", true)]
	[InlineData("{\"res_code\":1,\"res_message\":\"NG\"}", false)]
	[InlineData("{\"res_message\":\"\"}", false)]
	[InlineData("<html>", false)]
	public void ResultCheck_PassesOnlyCodeZero(string reply, bool ok)
	{
		Assert.Equal(ok, jsoUtil.jsoResultCheck(new JSONObject(reply)));
	}

	[Fact]
	public void XmlTables_LoadInTheirThreeShapes()
	{
		// The three tables differ in shape: one key column to one value, a key to a whole row, and
		// a key to several rows.
		writeTable("XML/t_string", "a_strIdx",
			"<row><a_strIdx>CM000001</a_strIdx><a_string>Hello@nWorld &amp; all</a_string></row>");
		writeTable("XML/t_bgs", "name",
			"<row><name>bg1</name><img>first</img></row><row><name>bg1</name><img>second</img></row>"
			+ "<row><name>bg2</name><img/></row>");
		writeTable("XML/t_set_popup_coins", "coin_id",
			"<row><popup_id>p1</popup_id><coin_id>c1</coin_id></row><row><popup_id>p2</popup_id><coin_id>c2</coin_id></row>"
			+ "<row><popup_id>p1</popup_id><coin_id>c3</coin_id></row>");

		GameObject go = new GameObject("StringManager");
		csTStringParser single = go.AddComponent<csTStringParser>();
		csBgsParser dual = go.AddComponent<csBgsParser>();
		csSetPopupCoinsParser list = go.AddComponent<csSetPopupCoinsParser>();

		// single: key column -> the other column
		Assert.Equal("Hello\nWorld & all", single.getString("CM000001"));
		// An unknown key reads back as the key itself rather than null.
		Assert.Equal("CM999999", single.getString("CM999999"));
		// dual: key -> row, the first row of a key wins, an empty element reads as ""
		Assert.Equal("first", dual.getDic("bg1")["img"]);
		Assert.Equal("", dual.getDic("bg2")["img"]);
		// list: rows grouped by the parser's own key column, in file order
		List<Dictionary<string, string>> rows = list.getList("p1");
		Assert.Equal(new[] { "c1", "c3" }, rows.ConvertAll(r => r["coin_id"]));
	}

	private void writeTable(string name, string key, string rows)
	{
		// The root's key attribute names the key column; what is saved is base64 of UTF-8 XML with
		// its declaration, the form of a .zxt file.
		string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<rows key=\"" + key + "\">\n" + rows + "\n</rows>";
		string path = ResourcesLoadFromLocal.pathForDocumentsFile(name + ".zxt");
		// The XML subfolder may not exist yet; CreateDirectory makes it and does nothing when it
		// is already there.
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, Convert.ToBase64String(Encoding.UTF8.GetBytes(xml)));
	}

	private static IEnumerable<string> pairs(Dictionary<string, string> dic)
	{
		foreach (KeyValuePair<string, string> pair in dic) {
			yield return pair.Key + "=" + pair.Value;
		}
	}
}
