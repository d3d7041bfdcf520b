// The game server stand-in's answers for the detect title (written for this project from the client's readers:
// csStory's detect procs, csStoryMapDetectMapPage, csStoryResultDetect*, csStoryResultSpeeches; see GameServer.cs).
// A pack (a stage of t_sce_stage) is its main scenes (data/scenario) in order; when it has suspects (t_suspect_data),
// the reinvestigation comes before its last scene, where each suspect's scene (data/scenario/detect) may be read, and
// its last scene leads to the liar: a suspect and one of their statements (t_detect) are chosen, and the pack's good
// end (ed_type GG, data/scenario/detect) follows when they are the marked liar and lie, else its bad end. A failed
// pack is retried at the liar once every suspect's scene is read, else at the reinvestigation for the pack's HP
// (charged when the reinvestigation is asked for from the bad end: the only retry that the server is told of).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

public sealed partial class GameServer
{
	const int DetectPt = 10;

	sealed partial class User
	{
		/// <summary>Detect packs: pack -> what comes next ("suspect", "liar"; none: a scene), the last liar choice ("Y" right), the best end seen ("GG" good).</summary>
		public readonly Dictionary<string, string> DetectNext = new Dictionary<string, string>(), DetectLiar = new Dictionary<string, string>(), DetectEd = new Dictionary<string, string>();
		/// <summary>The detect scene (a suspect's or an end) to play next, "" for the pack's own next scene.</summary>
		public string DetectPlay = "";
	}

	List<Scene> _detectScenes;

	/// <summary>The scenes of data/scenario/detect: the suspects' scenes and the packs' ends (SceneOf finds them in the detect title).</summary>
	List<Scene> DetectScenes()
	{
		return _detectScenes ?? (_detectScenes = LoadScenes(Path.Combine(DataDir, "scenario", "detect")));
	}

	IEnumerable<JsonObject> Suspects(string pack)
	{
		return Table("t_suspect_data").Where(s => Col(s, "sce_stage_id") == pack);
	}

	List<Scene> PackScenes(string pack)
	{
		return _scenes.Where(s => s.StageId == pack).ToList();
	}

	static int Solved(User u)
	{
		return u.DetectEd.Count(e => e.Value == "GG");
	}

	JsonObject DetectPoints(User u)
	{
		return J("pt", DetectPt * Solved(u), "level", 1 + Solved(u));
	}

	/// <summary>The scene that a detect load of id (a pack or a scene) plays, or null for the main chain's; a start from the head reads the pack anew.</summary>
	Scene DetectScene(User u, string id, bool fromHead)
	{
		if (id.Length != 8)
			return null;
		if (fromHead)
		{
			u.Scene = PackScenes(id).Select(s => s.Id).FirstOrDefault() ?? u.Scene;
			u.DetectNext.Remove(id);
			u.DetectLiar.Remove(id);
			u.DetectPlay = "";
		}
		return u.DetectPlay.StartsWith(id) ? SceneOf(u.DetectPlay) : null;
	}

	/// <summary>STEndScene of the detect title: a main scene leads to the next, to the reinvestigation before the pack's last, or to the liar after it; a suspect's scene back to the reinvestigation.</summary>
	JsonObject DetectEndScene(User u, string id)
	{
		string pack = id.Length == 14 ? id.Substring(0, 8) : "";
		var scenes = PackScenes(pack);
		int at = scenes.FindIndex(s => s.Id == id);
		if (SceneOf(id) == null)
			throw new Fail(2, "This scene does not exist.");
		u.Read.Add(id);
		string next = "suspect";
		if (at >= 0)
		{
			next = at == scenes.Count - 1 ? "liar" : at == scenes.Count - 2 && Suspects(pack).Any() ? "suspect" : "scene";
			u.Scene = scenes[Math.Min(at + 1, scenes.Count - 1)].Id;
		}
		u.DetectPlay = "";
		u.DetectNext[pack] = next;
		return With(Hp(u), SceneInfo(u.Scene), Coins(u), DetectPoints(u), J("next_type", next, "consumed_suspect_hp", 0, "sce_sub_attribute_idx", ""));
	}

	/// <summary>STEndStage of the detect title (a pack's end): perfect when the liar was found; a fail is retried at the liar once every suspect's scene is read.</summary>
	JsonObject DetectEndStage(User u, string id)
	{
		var end = DetectScenes().FirstOrDefault(s => s.Id == id);
		if (end == null)
			throw new Fail(2, "This scene does not exist.");
		string pack = end.StageId;
		u.Read.Add(id);
		u.DetectPlay = "";
		bool perfect = u.DetectLiar.GetValueOrDefault(pack) == "Y";
		int solved = Solved(u);
		if (perfect || !u.DetectEd.ContainsKey(pack))
			u.DetectEd[pack] = end["ed_type"];
		bool toLiar = Suspects(pack).All(s => u.Read.Contains(Col(s, "sce_master_id")));
		u.DetectNext[pack] = perfect ? "scene" : toLiar ? "liar" : "suspect";
		// a first good end opens the packs whose condition it fulfils
		var opened = perfect && Solved(u) > solved ? Table("t_sce_stage").Where(s => Col(s, "condition_01") == "clear:" + pack || Col(s, "condition_02") == "clear:" + pack) : new JsonObject[0];
		return L(With(Hp(u), Coins(u), DetectPoints(u), J("liar_result", perfect ? "Y" : "N", "consumed_return_hp", toLiar ? "0" : PackHp(pack), "retry_to_liar", toLiar ? "Y" : "N", "sce_sub_attribute_idx", "")),
			"liberation_stage", opened.Select(s => J("sce_stage_id", Col(s, "sce_stage_id"), "thumbnail", Col(s, "thumbnail"))));
	}

	string PackHp(string pack)
	{
		return Table("t_sce_stage").Where(s => Col(s, "sce_stage_id") == pack).Select(s => Col(s, "consumed_hp")).FirstOrDefault() ?? "0";
	}

	/// <summary>The packs that the player has reached, with what comes next in each and the end seen.</summary>
	IEnumerable<JsonObject> DetectMapList(User u)
	{
		return Stages().Where(s => s.Any(x => x.Id == u.Scene || u.Read.Contains(x.Id))).Select(s => {
			string pack = s[0].StageId, next = u.DetectNext.GetValueOrDefault(pack, "scene");
			var scene = s.FirstOrDefault(x => x.Id == u.Scene) ?? s[0];
			return With(J("sce_stage_id", pack, "sce_master_id", scene.Id, "ed_type", u.DetectEd.GetValueOrDefault(pack, ""), "next_type", next, "consumed_hp", scene["consumed_hp"],
				"consumed_suspect_hp", 0, "initial_consumed_hp", PackHp(pack), "is_purchased", "Y",
				"good_end_clear", u.DetectEd.GetValueOrDefault(pack) == "GG" ? "Y" : "N", "scene_thumbnail_url", "", "scene_thumbnail_ver", 0, "scene_thumbnail", scene["scene_thumbnail"]));
		});
	}

	/// <summary>DTGetLiarSelection: the pack's suspects and their statements, each with its suspect's judgement (the hint).</summary>
	JsonObject LiarSelection(string pack)
	{
		var suspects = Suspects(pack).ToList();
		return L(L(J("sce_stage_id", pack), "liar_char", suspects.Select(s => J("char_no", Col(s, "char_no"), "char_survey", Col(s, "char_survey"), "judgement", Col(s, "judgement"),
			"char_thumb_char", Col(s, "card_img"), "char_thumb_speech", Col(s, "card_img")))),
			"liar_speech", Table("t_detect").Where(d => Col(d, "sce_stage_id") == pack).Select(d => J("speech_id", Col(d, "detect_id"), "char_no", Col(d, "char_no"), "speech", Col(d, "content"),
				"judgement", suspects.Where(s => Col(s, "char_no") == Col(d, "char_no")).Select(s => Col(s, "judgement")).FirstOrDefault() ?? "")));
	}

	/// <summary>DTEndLiarSelection: right when the suspect is the pack's liar and the statement their lie; the pack's good or bad end is played next.</summary>
	JsonObject EndLiarSelection(User u, Req r)
	{
		string pack = r["sce_stage_id"];
		bool right = Suspects(pack).Any(s => Col(s, "char_no") == r["liar_char_no"] && Col(s, "liar") == "Y")
			&& Table("t_detect").Any(d => Col(d, "detect_id") == r["liar_speech_id"] && Col(d, "char_no") == r["liar_char_no"] && Col(d, "lie") == "Y");
		var end = DetectScenes().FirstOrDefault(s => s.StageId == pack && (s["ed_type"] == "GG") == right);
		if (end == null)
			throw new Fail(2, "This scene does not exist.");
		u.DetectLiar[pack] = right ? "Y" : "N";
		u.DetectPlay = end.Id;
		return J("u_sce_status", "", "sce_master_id", end.Id, "stage_title", end["stage_title"], "consumed_hp", end["consumed_hp"], "consumed_coin", 0,
			"liar_result", right ? "Y" : "N", "old_exp", DetectPt * Solved(u), "exp", DetectPt * Solved(u));
	}

	/// <summary>DTGetReinvestigationInfo: the pack's agent and line (t_sce_stage), its suspects, each read or not, and the pack's scene that follows.</summary>
	JsonObject ReinvestigationInfo(User u, string pack, bool fromBadEnd)
	{
		var suspects = Suspects(pack).ToList();
		var scenes = PackScenes(pack);
		if (fromBadEnd)
			u.AddHp(-Math.Min(u.Hp, int.Parse(PackHp(pack))));	// the retry's cost
		string next = scenes.Any(s => s.Id == u.Scene) ? u.Scene : scenes.Select(s => s.Id).LastOrDefault() ?? "";
		var stage = Table("t_sce_stage").FirstOrDefault(s => Col(s, "sce_stage_id") == pack) ?? J();
		return L(With(Hp(u), J("agent_img", Col(stage, "agent_img"), "agent_line", Col(stage, "agent_line"), "limit", suspects.Count(s => !u.Read.Contains(Col(s, "sce_master_id"))),
			"reinvestigation_read_cnt", suspects.Count(s => u.Read.Contains(Col(s, "sce_master_id"))), "next_sce_master_id", next, "next_consume_hp", SceneOf(next) == null ? "0" : SceneOf(next)["consumed_hp"])),
			"suspect", suspects.Select(s => J("char_no", Col(s, "char_no"), "sce_master_id", Col(s, "sce_master_id"), "card_img", Col(s, "card_img"),
				"status", u.Read.Contains(Col(s, "sce_master_id")) ? "Y" : "N", "consume_hp", 0)));
	}

	/// <summary>DTEndReinvestigation (a suspect's scene is played next) and DTEndReinvestigationStage (the pack's next scene).</summary>
	JsonObject EndReinvestigation(User u, string id, bool suspect)
	{
		if (SceneOf(id) == null)
			throw new Fail(2, "This scene does not exist.");
		u.DetectPlay = suspect ? id : "";
		if (!suspect)
			u.DetectNext[id.Substring(0, 8)] = "scene";
		return With(Hp(u), DetectPoints(u), Coins(u), UserItems(u), SceneInfo(id));
	}
}
