using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

// Every string key that src/ reads is in the table that it is read from (GetLocalString and GetLocalStringFromXML:
// src/Resources/XML/t_local_string.xml; GetString and GetStringFromXML: the downloaded data/XML/t_string.xml), with
// each placeholder that the caller replaces ("@n" aside: the tables' line break), so that no screen shows a raw key.
public class StringsTests
{
	// "File.cs KEY" read only where the player cannot come, and (last) one read whose row serves another caller.
	static readonly HashSet<string> Out = new HashSet<string> {
		// csDoubtPartPage: the doubt-part scene, which no scene state or swap data leads to
		"csDoubtPartPage.cs DP000000", "csDoubtPartPage.cs DP000001", "csDoubtPartPage.cs IT000024",
		// GameHandlerMoney.escapeAction: nothing calls it
		"GameHandlerMoney.cs CM000014", "GameHandlerMoney.cs CM000018", "GameHandlerMoney.cs CM000023",
		"GameHandlerMoney.cs CM000024", "GameHandlerMoney.cs CM000025",
		// csMoePhone: nothing creates it (createInstanceFromPrefab has no caller), nor so its stamp items
		"csMoePhone.cs MP000002", "csMoePhone.cs MP000004", "csMoePhone.cs MP000005", "csMoePhoneItemStamp.cs MP000001",
		// csStoryHistoryConverter's quotes: only csStoryHistoryPopup, which nothing opens, makes such lines
		"csStoryHistoryConverter.cs ST000007", "csStoryHistoryConverter.cs ST000008",
		// csStoryDetectReinvestigation: nothing creates it
		"csStoryDetectReinvestigation.cs ST000014",
		// DetectStageData.CheckCondition's point and clear messages: the detect stages of t_sce_stage have no conditions;
		// the rows are the money title's start-point buttons
		"DetectStageData.cs SM000015", "DetectStageData.cs SM000016",
		// the side story's bottom message replaces "@d" in the story title's row (stage @d1, scene @d2)
		"csStory.cs ST000033",
	};

	[Fact]
	public void EveryKeyThatSrcReadsIsInItsTableWithItsPlaceholders()
	{
		string root = Root();
		var local = Table(Path.Combine(root, "src/Resources/XML/t_local_string.xml"), "key", "value");
		var downloaded = Table(Path.Combine(root, "data/XML/t_string.xml"), "a_strIdx", "a_string");
		var faults = new List<string>();
		foreach (string file in Directory.GetFiles(Path.Combine(root, "src"), "*.cs")) {
			string name = Path.GetFileName(file);
			string[] lines = File.ReadAllLines(file);
			for (int i = 0; i < lines.Length; i++) {
				foreach (Match m in Regex.Matches(lines[i], "\"([A-Z]{2,3}\\d{6})\"")) {
					string key = m.Groups[1].Value;
					if (Out.Contains(name + " " + key)) continue;
					// a name that holds the key (constant, field, local) is read where that name is read
					Match held = Regex.Match(lines[i], @"(\w+)\s*=\s*""" + key + "\"");
					string token = Regex.Escape(held.Success ? held.Groups[1].Value : "\"" + key + "\"");
					var reads = !held.Success ? new List<int> { i } : Enumerable.Range(0, lines.Length)
						.Where(j => Regex.IsMatch(lines[j], @"Get\w*String\w*\s*\(\s*" + token + @"\s*\)")).ToList();
					foreach (int j in reads) {
						bool isLocal = Regex.IsMatch(lines[j], @"GetLocalString\w*\s*\(\s*" + token);
						var table = isLocal ? local : downloaded;
						string where = name + ":" + (j + 1) + " " + key;
						if (!table.ContainsKey(key)) { faults.Add(where + " is not in " + (isLocal ? "t_local_string" : "t_string")); continue; }
						int from = held.Success ? Regex.Match(lines[j], @"String\w*\s*\(\s*" + token).Index : m.Index;
						foreach (string p in Placeholders(lines, j, from).Where(p => p != "@n" && !Regex.IsMatch(table[key], Regex.Escape(p) + "(?![0-9A-Za-z])")))
							faults.Add(where + " lacks " + p + ": " + table[key]);
					}
				}
			}
		}
		// a row that lists keys (tutorial balloons, gacha how-to pages) names rows that are there
		foreach (var row in downloaded.Where(r => Regex.IsMatch(r.Value, @"^[A-Z]{2}\d{6}(:[A-Z]{2}\d{6})+$")))
			faults.AddRange(row.Value.Split(':').Where(k => !downloaded.ContainsKey(k)).Select(k => row.Key + " lists " + k + ", not in t_string"));
		Assert.True(faults.Count == 0, string.Join("\n", faults.Distinct()));
	}

	// What the caller replaces: chained on the call that reads the string, and on the next lines where the variable
	// that took it is replaced, until that variable is given something else.
	static IEnumerable<string> Placeholders(string[] lines, int at, int from)
	{
		var found = Chained(lines[at], lines[at].IndexOf(')', from) + 1).ToList();
		Match v = Regex.Match(lines[at], @"(?<![\.\w])(\w+)\s*\+?=(?![=>])");
		for (int j = at + 1; v.Success && j < lines.Length && j < at + 24; j++) {
			Match use = Regex.Match(lines[j], @"\b" + v.Groups[1].Value + @"(?=\s*\.Replace)");
			if (use.Success) found.AddRange(Chained(lines[j], use.Index + use.Length));
			else if (Regex.IsMatch(lines[j], @"(?<![\.\w])" + v.Groups[1].Value + @"\s*\+?=(?![=>])")) break;
		}
		return found;
	}

	// .Replace("@x", ...) calls chained from position i of the line
	static IEnumerable<string> Chained(string line, int i)
	{
		Match m;
		while ((m = new Regex(@"\G\s*\.Replace\s*\(\s*""(@\w+)""").Match(line, i)).Success) {
			yield return m.Groups[1].Value;
			int depth = 1;
			for (i = m.Index + m.Length; i < line.Length && depth > 0; i++) depth += line[i] == '(' ? 1 : line[i] == ')' ? -1 : 0;
		}
	}

	static Dictionary<string, string> Table(string path, string key, string value)
	{
		return XDocument.Load(path).Root.Elements("row").ToDictionary(r => (string)r.Element(key), r => (string)r.Element(value));
	}

	static string Root()
	{
		var dir = new DirectoryInfo(Directory.GetCurrentDirectory());
		while (!File.Exists(Path.Combine(dir.FullName, "src", "Game.csproj"))) dir = dir.Parent;
		return dir.FullName;
	}
}
