// The master-table parsers of csStringManager: each new parser (and csSceStageParser's side
// lookup by character) on a small table of its shape, loaded from Documents/XML/<name>.zxt as
// the resource download leaves it, and
// checkLoad/checkFile with the tables present and missing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test gets a fresh instance and its own temporary directory as the data path, so tables
/// written by one test never reach another; Dispose resets the engine and removes the directory.
/// </summary>
public class ParsersTests : IDisposable
{
	/// <summary>
	/// The GUID in the name keeps the directories of tests running side by side apart.
	/// </summary>
	readonly string _dir = Path.Combine(Path.GetTempPath(), "parsers-" + Guid.NewGuid().ToString("N"));

	public ParsersTests()
	{
		EngineLoop.Reset();
		// The parsers look for their tables under this path, in XML/<name>.zxt, which is where
		// Save writes them.
		Application.persistentDataPath = _dir;
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		Directory.Delete(_dir, true);
	}

	// A table as <rows key=..><row><col>value</col>..</row>..</rows>; columns and values comma-separated.
	void Table(string name, string key, string columns, params string[] rows)
	{
		// Values are split on commas, so a value cannot hold one. Two commas in a row give an
		// empty element: "s1,key,R,K,c,Key set,d,3,300,,,,,t1,D" leaves all four dates empty. A
		// row needs at least as many values as there are columns; any extra values are dropped.
		string[] cols = columns.Split(',');
		var xml = new StringBuilder("<rows key=\"" + key + "\">");
		foreach (string row in rows)
		{
			string[] values = row.Split(',');
			xml.Append("<row>");
			for (int i = 0; i < cols.Length; i++) xml.Append("<" + cols[i] + ">" + values[i] + "</" + cols[i] + ">");
			xml.Append("</row>");
		}
		Save(name, xml.Append("</rows>").ToString());
	}

	// Documents/XML/<name>.zxt: base64 of the table's UTF-8 text.
	void Save(string name, string xml)
	{
		string path = Path.Combine(_dir, "XML", name + ".zxt");
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		// Path.GetDirectoryName gives <dir>/XML, created on the first save.
		File.WriteAllText(path, Convert.ToBase64String(Encoding.UTF8.GetBytes(xml)));
	}

	static csStringManager Manager()
	{
		// Every test writes all its tables first and only then creates the manager.
		return new GameObject("GameManager").AddComponent<csStringManager>();
	}

	[Fact]
	public void DualTablesAnswerTheLookupsOfTheirCallers()
	{
		// Both sales are of item_id "key" but differ in identity (D, G). The plain lookup answers
		// s1 and the mission lookup answers s2.
		Table("t_items", "sale_id", "sale_id,item_id,state,kind,category,name,contents,cnt,coin,sale_startdate,sale_enddate,discount_startdate,discount_enddate,thumbnail,identity",
			"s1,key,R,K,c,Key set,d,3,300,,,,,t1,D", "s2,key,R,K,c,Key,d,1,50,,,,,t2,G");
		Table("t_fade", "key", "idx,key,duration,delay,fade_type,ease_type,fill_direction", "1,fadein,0.5,0,fadein,linear,None");
		Table("t_eye_offset", "img_name", "img_name,x,y", "ch01_01,3,-4");
		Table("t_efs", "name", "name,ani_file,animation,img,cnt,width,height,u_char_no,shader",
			"spark,ef_file,spark_ani,,2,100,200,3,glow", "smoke,,,smoke_img,,0,0,,");
		Table("t_gacha_mission", "mission_id", "mission_id,reward_cnt", "m1,5");
		Table("t_memo", "idx", "idx,memo_type,sce_season_id,unlock_stage_id,thumbnail,sce_stage_id,info_text,sort",
			"1,evidence,01,01_01_01,t,01_01_01,second,2", "2,evidence,01,01_01_02,t,01_01_02,first,1", "3,recall,02,02_01_01,t,02_01_01,other,1");
		Table("t_map_minichara", "idx", "idx,type,char_img_01,char_img_02,message,font_size,popup_id",
			"1,02,a,b,twin,20,", "2,02,a,,solo,24,p1", "3,03,c,,elsewhere,20,");
		// a side stage whose row has no char_no belongs to no character
		Save("t_sce_stage", "<rows key=\"sce_stage_id\"><row><sce_stage_id>s1</sce_stage_id><page_group>S</page_group></row>"
			+ "<row><sce_stage_id>s2</sce_stage_id><page_group>S</page_group><char_no>1</char_no></row></rows>");
		csStringManager mgr = Manager();

		// Only s2 carries char_no 1, so character 1 has exactly one side stage.
		Assert.Single(mgr.SceStage.getThiefSideListAtCharNo(1));
		Assert.Equal(50, mgr.Items.getItemInfo("s2").Coin);
		Assert.Null(mgr.Items.getItemInfo("s9"));
		Assert.Equal("s1", mgr.Items.getItemInfoAtItemId("key").SaleId);
		Assert.Equal("s2", mgr.Items.getThiefMissionItemInfoAtItemId("key").SaleId);

		// The duration in parentheses overrides the table's 0.5, so the result is 2. The key is
		// read from before the parenthesis.
		csStoryFadePhaseController.csFadeInfo fade = mgr.Fade.GetFadeInfo("fadein(duration=2)");
		Assert.Equal("fadein", fade.Key);
		Assert.Equal(2f, fade.Duration);
		Assert.True(fade.isFadeIn);
		Assert.Null(mgr.Fade.GetFadeInfo("wipe"));

		// Missing names answer Vector2.zero rather than null, so isHaveKey is the only way to tell
		// them apart.
		Assert.Equal(new Vector2(3f, -4f), mgr.EyeOffset.getOffset("ch01_01"));
		Assert.False(mgr.EyeOffset.isHaveKey("ch02_01"));
		Assert.Equal(Vector2.zero, mgr.EyeOffset.getOffset("ch02_01"));

		string reported = null;
		// spark has an ani_file, so the answer is tagged A and ends in its cnt (2). Its width,
		// height and u_char_no go to the callback instead: 100x200:3. smoke has only an img, so
		// its answer is I:smoke_img:C.
		Assert.Equal("A:ef_file:spark_ani:L:2", mgr.Efs.getSpriteInfo("spark", "L", (w, h, charNo) => reported = w + "x" + h + ":" + charNo));
		Assert.Equal("100x200:3", reported);
		Assert.Equal("glow", mgr.Efs.getShader("spark"));
		Assert.Equal("I:smoke_img:C", mgr.Efs.getSpriteInfo("smoke", "C", (w, h, charNo) => { }));
		Assert.Null(mgr.Efs.getSpriteInfo("fog", "C", (w, h, charNo) => { }));

		Assert.Equal(5, mgr.GachaMission.getRewardCnt("m1"));
		// An unknown mission pays nothing; the lookup answers 0 rather than failing.
		Assert.Equal(0, mgr.GachaMission.getRewardCnt("m9"));

		var memos = mgr.Memo.GetAllMemo();
		// Memos are grouped by kind and then by season id, and ordered by sort. Row 2, sort 1
		// ("first"), comes before row 1, sort 2 ("second"), although it was written later.
		Assert.Equal(new[] { "first", "second" }, memos[csMemoInfo.MemoKind.Evidence]["01"].Select(m => m.InfoText));
		Assert.Single(memos[csMemoInfo.MemoKind.Recall]["02"]);

		// The list's order is random, so the messages are compared sorted. A row with two images
		// is a twin; a row with one is a solo.
		List<csMapMiniParser.RowData> rows = mgr.MapMini.getRandomRowList("02");
		Assert.Equal(new[] { "solo", "twin" }, rows.Select(r => r.Message).OrderBy(m => m));
		csMapMiniParser.RowData twin = rows.Single(r => r.Message == "twin"), solo = rows.Single(r => r.Message == "solo");
		Assert.True(twin.IsTwin && !twin.IsSolo && solo.IsSolo && !solo.IsTwin);
		Assert.Equal("p1", solo.PopupId);
		// A type with no rows answers an empty list, not null.
		Assert.Empty(mgr.MapMini.getRandomRowList("05"));
	}

	[Fact]
	public void SingleTableKeepsItsOrderAndAnswersUnknownCodesWithNull()
	{
		Table("t_emotion", "org", "org,filename", "[b],emo_b", "[a],emo_a");
		csStringManager mgr = Manager();

		// The keys come back in table order ([b] before [a]), not sorted.
		Assert.Equal(new[] { "[b]", "[a]" }, mgr.Emotion.getEmotionKeys());
		Assert.Equal("emo_a", mgr.Emotion.getEmotionStr("[a]"));
		Assert.Null(mgr.Emotion.getEmotionStr("[x]"));
	}

	// After the resource download the strings are reloaded (InitString); the tables are then in
	// only when every registered parser found its file.
	[Theory]
	[InlineData("none", true, false)]
	[InlineData("one", false, false)]
	[InlineData("all", false, true)]
	public void CheckLoadAndCheckFileTellWhetherTheTablesArePresent(string tables, bool fileNotFound, bool loaded)
	{
		string data = DataXml();
		foreach (string file in Directory.GetFiles(data, "*.xml"))
			if (tables == "all" || (tables == "one" && Path.GetFileName(file) == "t_string.xml"))
				Save(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
		csStringManager mgr = Manager();

		mgr.InitString();

		// As the cases show, checkFile reports a missing file only when no table is present. With
		// t_string alone it answers false, while checkLoad stays false until every table is there.
		Assert.Equal(fileNotFound, mgr.checkFile());
		Assert.Equal(loaded, mgr.checkLoad());
	}

	// The repository's data/XML, the tables the server stand-in hands out.
	static string DataXml()
	{
		// The walk starts at the test binary's directory and climbs to the first ancestor holding
		// data/XML. It throws if it reaches the root without finding one.
		for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (Directory.Exists(Path.Combine(dir.FullName, "data", "XML"))) return Path.Combine(dir.FullName, "data", "XML");
		throw new DirectoryNotFoundException("data/XML");
	}
}
