// The game server stand-in's side stories and the offers around the thief's story (written for this project from
// the client's reply readers; see GameServer.cs). A side story is a stage of t_sce_stage with page_group S; the
// first reading of its season's end scene opens it, and its scenes are data/scenario/side/<sce_master_id>.json.
// The map lists the side stories with their state (side_info, pickup_side), the side page their scenes (ss_list),
// and a side scene's end tells what the reading unlocked in t_memo and t_char_profile (unlock_stage_id), once.
// Besides: the review and share offers on the map (once each, by the player's progress), the login draw's coins,
// and the purchase limit of the age the player gave.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

public sealed partial class GameServer
{
	List<Scene> _sideScenes;

	/// <summary>The side stories' scenes in play order.</summary>
	List<Scene> SideScenes
	{
		get { return _sideScenes ?? (_sideScenes = LoadScenes(Path.Combine(DataDir, "scenario", "side"))); }
	}

	/// <summary>The side stories' stage ids (t_sce_stage, page_group S, public).</summary>
	IEnumerable<string> SideStages()
	{
		return Table("t_sce_stage").Where(s => Col(s, "page_group") == "S" && Col(s, "public") != "N").Select(s => Col(s, "sce_stage_id"));
	}

	/// <summary>Open once the player has read the end of the side story's season.</summary>
	bool SideOpen(User u, string stageId)
	{
		return _scenes.Any(s => s.SeasonId == stageId.Substring(0, 2) && s["season_ed_flag"] == "1" && u.Read.Contains(s.Id));
	}

	bool SideRead(User u, string stageId)
	{
		var scenes = SideScenes.Where(s => s.StageId == stageId).ToList();
		return scenes.Count > 0 && scenes.All(s => u.Read.Contains(s.Id));
	}

	/// <summary>The side stories' part of the map's reply: every side story's state, the open unread ones picked up.</summary>
	void SideViews(User u, JsonObject d)
	{
		var sides = SideStages().Select(id => J("sce_stage_id", id, "lock_flag", SideOpen(u, id) ? "N" : "Y", "unread_flag", SideRead(u, id) ? "N" : "Y",
			"side_new_flag", SideOpen(u, id) && !SideScenes.Any(s => s.StageId == id && u.Read.Contains(s.Id)) ? "Y" : "N", "consumed_coin", 0)).ToList();
		var pickup = sides.Where(s => Col(s, "lock_flag") == "N" && Col(s, "unread_flag") == "Y").ToList();
		d["focus_ss_stage_id"] = pickup.Count > 0 ? Col(pickup[0], "sce_stage_id") : "";
		d["new_sidestory_flag"] = sides.Any(s => Col(s, "side_new_flag") == "Y") ? "Y" : "N";
		L(d, "side_info", sides);
		L(d, "side_pickup_info", pickup.Select(s => (JsonObject)s.DeepClone()));
		L(d, "pickup_side", pickup.Select(s => J("sce_stage_id", Col(s, "sce_stage_id"))));
	}

	/// <summary>The side page's list: the scenes of the open side stories.</summary>
	JsonObject SideStoryState(User u)
	{
		return L(J("mission_flag", "N", "unread_notice_cnt", UnreadNotices(u)), "ss_list", SideScenes.Where(s => SideOpen(u, s.StageId)).Select(s => J("sce_master_id", s.Id,
			"status", u.Read.Contains(s.Id) ? "read" : "open", "investigation_time", "", "investigation_progress", 0, "cnt", 0, "read_flag", u.Read.Contains(s.Id) ? "Y" : "N",
			"consumed_coin", 0, "is_purchased", "Y")));
	}

	/// <summary>The side scene a scenario request names (its id, or its stage's first unread scene); null when it is none.</summary>
	Scene SideSceneOf(User u, string id)
	{
		var scenes = SideScenes.Where(s => s.Id == id || s.StageId == id).ToList();
		if (scenes.Count == 0)
			return null;
		if (!SideOpen(u, scenes[0].StageId))
			throw new Fail(22, "This side story is not open yet.");
		return scenes.FirstOrDefault(s => !u.Read.Contains(s.Id)) ?? scenes[0];
	}

	/// <summary>A side scene read to its end: what its first reading unlocked (the memos and the profiles of its stage).</summary>
	JsonObject EndSideScene(User u, string sceneId)
	{
		var scene = SideScenes.FirstOrDefault(s => s.Id == sceneId);
		if (scene == null)
			throw new Fail(2, "This scene does not exist.");
		bool first = u.Read.Add(scene.Id) && SideRead(u, scene.StageId);
		Func<IEnumerable<JsonObject>, int> unlocked = rows => first ? rows.Count(x => Col(x, "unlock_stage_id") == scene.StageId) : 0;
		var memos = Table("t_memo").ToList();
		return J("certify_cnt", unlocked(memos.Where(m => Col(m, "memo_type") == "evidence")), "remember_cnt", unlocked(memos.Where(m => Col(m, "memo_type") == "recall")),
			"charainfo_cnt", unlocked(Table("t_char_profile")), "item_id", "", "item_cnt", 0);
	}

	/// <summary>
	/// The map's offer (pop_id, pop_kind), made once each when no cleared mission is told instead: the share of the
	/// share mission once a scene is read, the review once a whole stage is read.
	/// </summary>
	JsonObject Offer(User u)
	{
		var share = Missions().FirstOrDefault(m => Col(m, "mission_type") == "share");
		if (share != null && u.Read.Count > 0 && u.Offers.Add("SNS"))
			return J("pop_id", Id(share), "pop_kind", "SNS");
		var stage = Stages().FirstOrDefault(s => s.All(x => u.Read.Contains(x.Id)));
		if (stage != null && u.Offers.Add("REVIEW"))
			return J("pop_id", stage[0].StageId, "pop_kind", "REVIEW");
		return J("pop_id", "", "pop_kind", "");
	}

	/// <summary>The login draw's coins, in the hundreds that its card and title show: one hundred more each day, in rounds of five.</summary>
	static int LoginDrawCoin(User u)
	{
		return 100 * (u.LoginDraws++ % 5 + 1);
	}

	/// <summary>The purchase limit of the age the player gave (0 until then).</summary>
	static int PayPossible(User u)
	{
		int age;
		return !int.TryParse(u.Age, out age) ? 0 : age < 16 ? 5000 : age < 20 ? 10000 : 1000000;
	}
}
