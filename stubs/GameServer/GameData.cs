// The game server stand-in's data (written for this project; see GameServer.cs): the scenarios read from
// data/scenario/<sce_master_id>.json and the resource zips made from data/XML and data/animations.txt at start.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

public sealed partial class GameServer
{
	/// <summary>One story scene: the reply header fields of its file, its choices and its rows, completed with every key the client reads.</summary>
	sealed class Scene
	{
		public string Id;
		public JsonObject Header;
		public JsonArray Selects = new JsonArray(), Rows = new JsonArray();
		public string StageId { get { return Id.Substring(0, 8); } }
		public string SeasonId { get { return Id.Substring(0, 2); } }
		public string this[string key] { get { var v = Header[key]; return v == null ? "" : v.ToString(); } }
	}

	static readonly string[] RowKeys = ("idx small_id page action_id link content mouth_frame animation sound bgm vib u_char_no u_char_no2 u_img_no heroine btn1 btn1_p"
		+ " ef_f1 ef_f1_p ef_f2 ef_f2_p ef_f3 ef_f3_p ef_cg1 ef_cg1_p ef_cg2 ef_cg2_p ef_cg3 ef_cg3_p ef_cg4 ef_cg4_p ef_bg1 ef_bg1_p ef_bg2 ef_bg2_p bg1 bg1_p bg2 bg2_p"
		+ " img1 img1_p img2 img2_p img3 img3_p img4 img4_p img5 img5_p img6 img6_p img7 img7_p controller cam frame frame_position fontsize priority alpha translate dof shader delay").Split(' ');
	static readonly string[] SelectKeys = "choice_local_id choice_info_master_id link choice_text expression_type is_correct".Split(' ');

	/// <summary>Scenes in play order (the order of their ids).</summary>
	readonly List<Scene> _scenes = new List<Scene>();
	/// <summary>Zip file name -> bytes, served as /res/&lt;file&gt;; and resource name -> version.</summary>
	readonly Dictionary<string, byte[]> _resources = new Dictionary<string, byte[]>();
	readonly Dictionary<string, int> _resourceVersions = new Dictionary<string, int>();

	void LoadData()
	{
		// a title whose server has scenes of its own keeps them in data/scenario/<title>
		string scenario = Path.Combine(DataDir, "scenario", Title ?? "");
		_scenes.AddRange(LoadScenes(Directory.Exists(scenario) ? scenario : Path.Combine(DataDir, "scenario")));

		// XML/<name>.zxt = base64 of the table's UTF-8 text, as ResourcesLoadFromLocal reads it; MAP/<name>.zxt the same
		// of a money map's grid (data/MAP/<name>.csv, read by csStoryMapMoneyFieldGenerator).
		// Its version is taken from the tables' contents, so a client downloads it again only when they change.
		using (var buffer = new MemoryStream())
		using (var all = new MemoryStream())
		{
			using (var zip = new ZipArchive(buffer, ZipArchiveMode.Create, true))
				foreach (string file in Directory.GetFiles(Path.Combine(DataDir, "XML"), "*.xml").Concat(Directory.GetFiles(Path.Combine(DataDir, "MAP"), "*.csv")).OrderBy(f => f, StringComparer.Ordinal))
				{
					byte[] table = File.ReadAllBytes(file);
					all.Write(table, 0, table.Length);
					using (var writer = new StreamWriter(zip.CreateEntry(Path.GetFileName(Path.GetDirectoryName(file)) + "/" + Path.GetFileNameWithoutExtension(file) + ".zxt").Open()))
						writer.Write(Convert.ToBase64String(table));
				}
			_resources["master.zip"] = buffer.ToArray();
			_resourceVersions["master"] = BitConverter.ToInt32(SHA256.HashData(all.ToArray()), 0) & 0x7fffffff;
		}

		// anim.zip: a blank placeholder bundle (<folder>/<file>.unity3d, the names of the assets it holds, which the AssetBundle
		// stand-in loads as blank textures or animations: the file's own, or those after it on its line) for each file of
		// data/animations.txt and each end or map animation that the scenes' route_end_info names (STEND/<file>); the art
		// itself is not here.
		var anims = File.ReadAllLines(Path.Combine(DataDir, "animations.txt")).Where(l => l.Length > 0 && l[0] != '#')
			.Concat(_scenes.SelectMany(s => s.Header["route_end_info"] as JsonObject ?? new JsonObject())
				.Where(kv => kv.Key.EndsWith("_ani_file") && kv.Value.ToString().Length > 0).Select(kv => "STEND/" + kv.Value))
			.Distinct().ToList();
		using (var buffer = new MemoryStream())
		{
			using (var zip = new ZipArchive(buffer, ZipArchiveMode.Create, true))
				foreach (string[] anim in anims.Select(l => l.Split(' ')))
					using (Stream entry = zip.CreateEntry(anim[0] + ".unity3d").Open())
						entry.Write(Encoding.UTF8.GetBytes(anim.Length > 1 ? string.Join("\n", anim.Skip(1)) : Path.GetFileName(anim[0])));
			_resources["anim.zip"] = buffer.ToArray();
			_resourceVersions["anim"] = BitConverter.ToInt32(SHA256.HashData(Encoding.UTF8.GetBytes(string.Join("\n", anims))), 0) & 0x7fffffff;
		}
	}

	/// <summary>Rows with every key the client reads ("" when the file leaves it out) and idx numbered from 1.</summary>
	static JsonArray Complete(JsonArray rows, string[] keys)
	{
		var result = new JsonArray();
		foreach (JsonObject row in rows)
		{
			var full = new JsonObject();
			foreach (string key in keys)
				full[key] = row[key] == null ? (key == "idx" ? (result.Count + 1).ToString() : "") : row[key].ToString();
			result.Add(full);
		}
		return result;
	}

	/// <summary>The scenes of a scenario folder (none when there is no such folder), in the order of their ids.</summary>
	List<Scene> LoadScenes(string dir)
	{
		var scenes = new List<Scene>();
		foreach (string file in Directory.Exists(dir) ? Directory.GetFiles(dir, "*.json").OrderBy(f => f, StringComparer.Ordinal) : Enumerable.Empty<string>())
		{
			var json = JsonNode.Parse(File.ReadAllText(file)).AsObject();
			var scene = new Scene { Id = Path.GetFileNameWithoutExtension(file) };
			scene.Rows = Complete((JsonArray)json["scenarios"], RowKeys);
			scene.Selects = Complete((JsonArray)json["selects"] ?? new JsonArray(), SelectKeys);
			json.Remove("scenarios");
			json.Remove("selects");
			scene.Header = json;
			scenes.Add(scene);
		}
		return scenes;
	}

	Scene SceneOf(string id)
	{
		return _scenes.FirstOrDefault(s => s.Id == id) ?? (Title == "Detect" ? DetectScenes().FirstOrDefault(s => s.Id == id) : null);
	}
}
