// The game server stand-in's answers for the money title (written for this project from the money procs of
// csStory and the money map; see GameServer.cs and Handlers.cs, whose switch hands these on when Title is
// "Money"). The money scenes are in data/scenario/Money: a scene's doubt answered wrong leads to the scene
// its file names as "dobon_sce_master_id" (a dobon, or another end), and a route's end scene carries its "clear_flag" and
// "route_end_info" (the result's animation, advice and map message), sent as they are.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public sealed partial class GameServer
{
	/// <summary>STEndScene and STEndStage: the next scene is the file's dobon one when a doubt of the scene was answered wrong.</summary>
	JsonObject MoneyEndScene(Req r)
	{
		User u = r.User;
		Scene scene = SceneOf(r["sce_master_id"]);
		if (scene == null)
			throw new Fail(2, "This scene does not exist.");
		u.Read.Add(scene.Id);
		bool wrong = scene.Rows.Any(x => Col((JsonObject)x, "page") == "SD" && !u.DoubtAnswers.GetValueOrDefault(scene.Id + "|" + Col((JsonObject)x, "action_id"), true));
		u.Scene = wrong && scene["dobon_sce_master_id"].Length > 0 ? scene["dobon_sce_master_id"] : Next(scene);
		u.SceStatus = "CE";	// on the way along a route
		return With(Hp(u), SceneInfo(u.Scene), Coins(u), J("sce_status", u.SceStatus));
	}

	/// <summary>STEndRoute (sent without the scene: the one the player is at): a dobon goes back to the scene
	/// that led to it (the dobon point), any other end to the stage's first scene.</summary>
	JsonObject MoneyEndRoute(Req r)
	{
		User u = r.User;
		Scene scene = SceneOf(u.Scene);
		if (scene == null)
			throw new Fail(2, "This scene does not exist.");
		u.Read.Add(scene.Id);
		string edType = scene["ed_type"];
		Scene back = edType == "DD" ? _scenes.FirstOrDefault(s => s["dobon_sce_master_id"] == scene.Id) : null;
		u.Scene = (back ?? _scenes.First(s => s.StageId == scene.StageId)).Id;
		u.SceStatus = edType == "DD" || edType == "GM" ? edType : "";
		JsonNode end = scene.Header["route_end_info"];
		return With(Hp(u), Coins(u), SceneInfo(u.Scene), J("sce_status", u.SceStatus, "clear_flag", scene["clear_flag"], "clear_item_flag", "N",
			"all_end_ani_file", "", "all_end_ani", "", "route_end_info", end == null ? J() : end.DeepClone()));
	}

	/// <summary>The money map's scenes reached (read, or the one to play): each with the scenes that may follow it and its clear flag.</summary>
	List<JsonObject> MoneyMapUserList(User u)
	{
		return _scenes.Where(s => s.Id == u.Scene || u.Read.Contains(s.Id)).Select(s => J("sce_stage_id", s.StageId, "sce_master_id", s.Id, "next_sce_master_id", NextIds(s),
			"clear_flag", u.Read.Contains(s.Id) ? "Y" : "N", "consumed_hp", s["consumed_hp"], "scene_thumbnail", s["scene_thumbnail"], "scene_thumbnail_url", "", "scene_thumbnail_ver", 0)).ToList();
	}

	/// <summary>The scenes that may follow a scene (the map's next ids): the next one and its dobon scene.</summary>
	string NextIds(Scene scene)
	{
		return Next(scene) + (scene["dobon_sce_master_id"].Length > 0 ? ":" + scene["dobon_sce_master_id"] : "");
	}
}
