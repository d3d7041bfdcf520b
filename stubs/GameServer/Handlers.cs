// The game server stand-in's answers, one per csNetManager.Url_Type (written for this project from the
// client's reply readers in src/; see GameServer.cs). Each returns the res_data fields that the client
// reads, or throws Fail for a request it cannot serve. The shop and the missions come from the
// master tables in data/XML; notices, serial codes and the doubt quiz are small fixed lists: the
// stand-in keeps no game rules beyond what lets the client run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Xml.Linq;

public sealed partial class GameServer
{
	// The client's HP charge buys this item id directly (csHpChargePopupBase), priced per HP as the client shows it: a coin each.
	const string HpChargeItem = "10000";
	const int HpChargePrice = 1;
	// n_idx, notice_type, title, content, item_id
	static readonly string[][] Notices = {
		new[] { "1", "N", "Welcome", "Thank you for playing.", "" },
		new[] { "2", "I", "A present", "Please take one ticket.", "item_hp" },
	};
	static readonly Dictionary<string, int> SerialCodes = new Dictionary<string, int> { { "GIFT0001", 5 } };
	// free coins for a story doubt answered right, and for a perfect doubt group
	const int DoubtCoin = 1, DoubtPerfectCoin = 3;
	// the doubt part (csDoubtPartPage): doubt_id, content, answer (T left door, D right door)
	static readonly string[][] Doubts = {
		new[] { "1", "Was the window open?", "T" },
		new[] { "2", "Did the clock stop at midnight?", "D" },
	};
	static readonly string[] SceneKeys = "route_title route_sub_title stage_title stage_sub_title scene_title scene_sub_title consumed_hp scene_thumbnail".Split(' ');
	static readonly string[] FlagKeys = "scene_ed_flag stage_ed_flag route_ed_flag season_ed_flag ed_type".Split(' ');

	JsonObject Handle(string type, Req r)
	{
		User u;
		Scene scene;
		switch (type)
		{
		// ---- resources ----
		case "ResourceLastVersion":
			return L(J(), "last_version", _resourceVersions.Select((kv, i) => J("res_id", i + 1, "res_name", kv.Key, "last_res_version", kv.Value, "file_size", 1)));
		case "ResourceLastFiles":
			var names = r["res_names"].Split(';').Where(n => n.Length > 0).ToList();
			if (names.Any(n => !_resourceVersions.ContainsKey(n)))
				throw new Fail(1, "Unknown resource.");
			return L(J(), "lastResourceCount", "lastResource", names.Select(n => J("res_name", n, "file_url", Url + "res/" + n + ".zip", "comment", n + ".zip")));

		// ---- user ----
		case "UserLoginWithoutId":
			bool known = _uuidToUser.ContainsKey(r["uuid"]);
			u = r.User;
			return With(Coins(u), J("user_id", u.Id, "new_id", known ? "N" : "Y", "unread_flag", u.Read.Count == 0 ? "Y" : "N", "push_status", u.PushStatus, "last_purchase_date", u.LastPurchaseDate));
		case "UserTryMoveDevice":
			string[] move;
			if (!_moveCodes.TryGetValue(r["auth_code"], out move))
				throw new Fail(10, "This transfer code does not exist.");
			if (move[1] != r["auth_pass"])
				throw new Fail(11, "The password does not match.");
			_moveCodes.Remove(r["auth_code"]);
			_uuidToUser[r["uuid"]] = move[0];
			return J();
		case "MyAnalyticsLog":
			if (new[] { "SP_TWIT", "SP_FACE", "SP_LINE" }.Contains(r["code"]))	// a share from the map's share popup, which reports it only so
				r.User.ShareCount++;
			return J();
		case "UserSetActiveLog":
		case "TestRecordPlayTime":
		case "WebInquiry":
		case "TestResetSideStoryStatus":
		case "TestScenarioYongOngoing":
		case "SSClearInquire":
		case "MissionEndMission":
			return J();
		case "DTReturnReinvestigation":
			r.User.DetectNext[r["sce_stage_id"]] = "suspect";	// the pack back at its reinvestigation
			return J();

		// ---- my page ----
		case "MyGetUserState":
			return Status(r.User);
		case "MyGetMapUserState":
			return MapState(r.User);
		case "MyGetHp":
			return With(Coins(r.User), Hp(r.User));
		case "MyGetMissionUserState":
			return With(J("badge_gacha_mission_cnt", MissionsToReceive(r.User)), MissionPopup(r.User));
		case "MyGetSeasonStageState":
			return L(J(), "stage_list", StageList(r.User).Where(s => s["sce_stage_id"].ToString().StartsWith(r["season_id"])));
		case "MyGetUserStageInfo":
			u = r.User;
			return L(J(), "stage_list", Stages().Where(s => s.All(x => u.Read.Contains(x.Id))).Select(s => J("sce_stage_id", s[0].StageId)));
		case "MyRegistFavoCharNo":
			r.User.FavoCharNo = r["favo_char_no"];
			return J("favo_char_no", r.User.FavoCharNo);
		case "MyRegistMoveDevice":
			u = r.User;
			if (r["auth_code"] != (long.Parse(u.Id) + 666666666).ToString())
				throw new Fail(12, "This transfer code is not yours.");
			_moveCodes[r["auth_code"]] = new[] { u.Id, r["auth_pass"] };
			return J();
		case "MyRegistUserName":
			if (r["first_name"].Trim().Length == 0 || r["last_name"].Trim().Length == 0)
				throw new Fail(13, "Please enter@nboth names.");
			u = r.User;
			u.FirstName = r["first_name"];
			u.LastName = r["last_name"];
			u.NameRegistered = true;
			return J();
		case "MyShareCharge":
			u = r.User;
			if (u.ShareCount++ == 0)
				u.AddHp(1);
			return Hp(u);
		case "MyTrySerialCode":
			int coins;
			if (!SerialCodes.TryGetValue(r["serialcode"], out coins) || !r.User.UsedSerials.Add(r["serialcode"]))
				throw new Fail(20, "This serial code does not exist or has been used.");
			r.User.Gain(coins);
			return J();
		case "MyEndTutorial":
			r.User.TutorialDone = true;
			return J();

		// ---- story ----
		case "STGetScenario":
		case "STGetSideScenario":
			u = r.User;
			string id = r["stage_id"].Length > 0 ? r["stage_id"] : r["sce_master_id"];
			scene = (Title == "Detect" ? DetectScene(u, id, r["retry"] == "Y") : null) ?? SceneOf(id) ?? (u.Scene.StartsWith(id) && id.Length > 0 ? SceneOf(u.Scene) : _scenes.FirstOrDefault(s => s.StageId == id)) ?? SideSceneOf(u, id);
			if (scene == null)
				throw new Fail(2, "This scene does not exist.");
			if (Title == "Money")
				u.Scene = scene.Id;	// the money player is at the scene loaded
			return Scenario(u, scene, r["retry"] != "Y");
		case "TestGetScenario":
			int no;
			int.TryParse(r["stage_no"], out no);
			return Scenario(r.User, _scenes[Math.Clamp(no - 1, 0, _scenes.Count - 1)], false);
		case "STGetSiori":
			var siori = r.User.Sioris.FirstOrDefault(s => s[0] == r["siori_no"]);
			if (siori == null)
				throw new Fail(3, "This bookmark does not exist.");
			return Scenario(r.User, SceneOf(siori[1]), false);
		case "STSetSiori":
			u = r.User;
			scene = SceneOf(u.Scene);
			u.Sioris.Add(new[] { (u.Sioris.Count + 1).ToString(), u.Scene, scene == null ? "" : scene["scene_title"], User.Time(DateTime.Now) });
			return J();
		case "STGetSioriList":
			return L(J(), "siori_info_cnt", "siori_infos", r.User.Sioris.Select(s => J("siori_no", s[0], "sce_master_id", s[1], "siori_title", s[2], "registdate", s[3])));
		case "STGetSceneList":
			u = r.User;
			var chapters = _scenes.Where(s => s.StageId == r["sce_stage_id"]).ToList();
			return L(L(J(), "chapterlist", chapters.Select(s => With(J("sce_master_id", s.Id, "clear_flag", u.Read.Contains(s.Id) ? "Y" : "N",
				"next_sce_master_id", Next(s), "thumbnail", s["scene_thumbnail"], "thumbnail_url", "", "thumbnail_version", 0), Pick(s, SceneKeys), Pick(s, FlagKeys)))),
				"scene_list", chapters.Select(s => J("view", u.Read.Contains(s.Id) ? "Y" : "N")));
		case "STEndScene":
			if (Title == "Money")
				return MoneyEndScene(r);
			u = r.User;
			if (Title == "Detect")
				return DetectEndScene(u, r["sce_master_id"]);
			scene = SceneOf(r["sce_master_id"]);
			if (scene == null)
				throw new Fail(2, "This scene does not exist.");
			u.Read.Add(scene.Id);
			u.PlayCount[scene.Id] = u.PlayCount.GetValueOrDefault(scene.Id) + 1;
			if (u.Scene == scene.Id && Next(scene).Length > 0)
				u.Scene = Next(scene);
			// a season's end: how often it has been cleared; its first clear opens the season's side stories (t_sce_stage page_group S)
			// and offers the review and the share mission while they are not yet done (as the map's offer)
			bool firstClear = scene["season_ed_flag"] == "1" && u.PlayCount[scene.Id] == 1;
			var opened = firstClear
				? Table("t_sce_stage").Where(s => Col(s, "page_group") == "S" && Col(s, "sce_stage_id").StartsWith(scene.SeasonId)).Select(s => J("sce_stage_id", Col(s, "sce_stage_id")))
				: new JsonObject[0];
			var share = Missions().FirstOrDefault(m => Col(m, "mission_type") == "share");
			return With(Hp(u), SceneInfo(u.Scene), Coins(u), J("moviereward_view_limit", 3 - u.MovieRewards, "season_clear_cnt", u.PlayCount[scene.Id],
				"final_season_flag", Next(scene).Length == 0 ? "Y" : "N", "mission_review_idx", firstClear && !u.Offers.Contains("REVIEW") ? scene.SeasonId : "",
				"mission_sns_idx", firstClear && share != null && !Cleared(u, share) ? Id(share) : ""),
				L(J(), "doubt_outcome", new JsonObject[0]), L(J(), "open_ss_list", opened));
		case "STEndStage":
			if (Title == "Detect")
				return DetectEndStage(r.User, r["sce_master_id"]);
			goto case "STEndRoute";
		case "STEndRoute":
			if (Title == "Money")
				return type == "STEndRoute" ? MoneyEndRoute(r) : MoneyEndScene(r);
			return With(Hp(r.User), SceneInfo(r.User.Scene), Coins(r.User));
		case "STEndSideScene":
			return EndSideScene(r.User, r["sce_master_id"]);
		case "STDoOverAgain":
			u = r.User;
			scene = SceneOf(u.Scene);
			if (scene != null)
			{
				u.Read.RemoveWhere(x => x.StartsWith(scene.StageId));
				u.Scene = _scenes.First(s => s.StageId == scene.StageId).Id;
			}
			return J();
		case "STReturnToBranchFromBad":
			return J();
		case "StaffJumpScene":
			if (SceneOf(r["sce_master_id"]) == null)
				throw new Fail(2, "This scene does not exist.");
			r.User.Scene = r["sce_master_id"];
			return J();

		// ---- side story ----
		case "SSStoryState":
			return SideStoryState(r.User);
		case "SSInquireToMoe":
			return J("remain_time", 0);

		// ---- doubt part and detective result ----
		case "DoubtStartDoubt":
			r.User.DoubtChain = 0;
			return With(Doubt(0, 0), Coins(r.User), Hp(r.User));
		case "DoubtGetDoubt":
			int at = Array.FindIndex(Doubts, d => d[0] == r["doubt_id"]);
			if (at < 0)
				throw new Fail(4, "This question does not exist.");
			bool rightDoor = Doubts[at][2] == r["doubt_select"];
			u = r.User;
			u.DoubtChain = rightDoor ? u.DoubtChain + 1 : 0;
			return With(J("answer_result", rightDoor ? "Y" : "N"), Doubt(at + 1, u.DoubtChain), Coins(u), Hp(u));
		case "DoubtEndDoubt":
			// a story doubt (csSelectThiefDoubt, page SD) is answered by its choice; the doubt part's end sends none
			u = r.User;
			if (r["choice_info_master_id"].Length == 0)
				return With(Coins(u), J("add_free_coin", 0));
			var choice = _scenes.SelectMany(s => s.Selects.Select(x => new { Scene = s, Select = (JsonObject)x }))
				.FirstOrDefault(x => Col(x.Select, "choice_info_master_id") == r["choice_info_master_id"]);
			if (choice == null)
				throw new Fail(4, "This question does not exist.");
			if (choice.Scene.Id != u.Scene && !u.Read.Contains(choice.Scene.Id))
				throw new Fail(21, "This question is not in the scene you are reading.");
			bool right = Col(choice.Select, "is_correct") == "Y";
			u.DoubtAnswers[choice.Scene.Id + "|" + Col(choice.Select, "choice_local_id")] = right;
			u.Gain(right ? DoubtCoin : 0);
			return With(Coins(u), J("add_free_coin", right ? DoubtCoin : 0));
		case "DoubtEndAll":
			// the doubt group result (page DG): perfect when every doubt question (SD row) of the scene was answered right
			u = r.User;
			scene = SceneOf(r["sce_master_id"]);
			if (scene == null)
				throw new Fail(2, "This scene does not exist.");
			bool perfect = scene.Rows.Where(x => Col((JsonObject)x, "page") == "SD").All(x => u.DoubtAnswers.GetValueOrDefault(scene.Id + "|" + Col((JsonObject)x, "action_id")));
			u.Gain(perfect ? DoubtPerfectCoin : 0);
			return With(Coins(u), J("add_free_coin", perfect ? DoubtPerfectCoin : 0, "doubt_result", perfect ? "perfect" : ""));
		case "DTGetLiarSelection":
			return LiarSelection(r["sce_stage_id"]);
		case "DTGetReinvestigationInfo":
			return ReinvestigationInfo(r.User, r["sce_stage_id"], r["from_badend"] == "Y");
		case "DTEndReinvestigation":
		case "DTEndReinvestigationStage":
			return EndReinvestigation(r.User, r["sce_master_id"], type == "DTEndReinvestigation");
		case "DTEndLiarSelection":
			return EndLiarSelection(r.User, r);

		// ---- gacha and missions ----
		case "GachaGetLoginGachaStatus":
			if (r.User.LoginGachaDay != Today())
				throw new Fail(5, "The login gacha has not been drawn today.");
			return J();
		case "GachaDoLoginGacha":
			u = r.User;
			if (u.LoginGachaDay == Today())
				throw new Fail(6, "The login gacha has already been drawn today.");
			u.LoginGachaDay = Today();
			int drawn = LoginDrawCoin(u);
			u.Gain(drawn);
			return With(Coins(u), J("tarot_id", 1, "text", "A small fortune.", "coin", drawn));
		case "GachaDoStardustGacha":
			u = r.User;
			int bet = r["bet"] == "10" ? 10 : 1;
			if (u.StardustTicket < bet)
				throw new Fail(7, "Not enough stardust tickets.", With(J("result_message", "Not enough stardust tickets."), UserItems(u), Coins(u)));
			u.StardustTicket -= bet;
			u.Gain(bet);
			return L(UserItems(u), "gacha_results", Enumerable.Range(1, bet).Select(i => J("tarot_id", i % 3 + 1, "text", "A little luck.", "coin", 1)));
		case "GachaGetMissionList":
			u = r.User;
			return L(J(), "mission_list", Missions().Select(m => With(m, J("content", m["title"].ToString(), "clear_status", Cleared(u, m) ? "Y" : "N",
				"is_received", u.ReceivedMissions.Contains(Id(m)) ? "Y" : "N"))));
		case "GachaAddMisionReward":
			u = r.User;
			foreach (var m in Missions().Where(m => r["mission_id"].Split(':').Contains(Id(m)) && Cleared(u, m) && u.ReceivedMissions.Add(Id(m))))
				u.StardustTicket += int.Parse(m["reward_cnt"].ToString());
			return UserItems(u);
		case "GachaGetMovieReward":
			u = r.User;
			if (u.MovieRewards >= 3)
				throw new Fail(8, "No more rewards today.");
			u.MovieRewards++;
			u.StardustTicket++;
			return With(UserItems(u), J("added_reward_item_cnt", 1, "moviereward_view_limit", 3 - u.MovieRewards));
		case "MissionGetMission":
			scene = SceneOf(r.User.Scene);	// the mission of the player's stage (t_mission)
			return J("mission_content", Table("t_mission").Where(m => scene != null && Col(m, "sce_stage_id") == scene.StageId).Select(m => Col(m, "start_content")).FirstOrDefault() ?? "");

		// ---- shop and payment ----
		case "ShopGetCoinAndGeneralItemList":
			return L(L(J(), "coin_cnt", "coin_list", Table("t_coins").Where(c => Col(c, "state") == "R").Select(c => With(c, J("payment_id", Col(c, "a_payment_id"),
				"discount_flag", Col(c, "price_discount") != "0" ? "Y" : "N")))), "items_cnt", "items", Table("t_items").Concat(Table("t_package")).Select(i => J("coin_id", Col(i, "sale_id"),
				"kind", Col(i, "kind"), "category", Col(i, "category"), "name", Col(i, "name"), "contents", Col(i, "contents"), "cnt", Col(i, "cnt"), "thumbnail", Col(i, "thumbnail"),
				"coin", Col(i, "coin"), "discount_flag", "N", "item_status", Col(i, "state"), "identity", Col(i, "identity"))));
		case "ShopBuyGeneralItem":
		case "ShopBuyDirectItem":
		case "ShopBuyPackageItem":
			return Buy(r);
		case "ShopUseARItem":
			u = r.User;
			int use = Math.Max(1, int.TryParse(r["cnt"], out use) ? use : 1);
			if (u.Items.GetValueOrDefault("item_ar") < use)
				throw new Fail(9, "You do not have this item.");
			u.AddItem("item_ar", -use);
			return With(UserItems(u), J("limit", 3));
		case "PaymentSetAge":
			DateTime birth;
			if (!DateTime.TryParseExact(r["birth_year"], "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out birth))
				throw new Fail(14, "Please choose your birthday.");
			int age = DateTime.Today.Year - birth.Year - (DateTime.Today.DayOfYear < birth.DayOfYear ? 1 : 0);
			r.User.Age = age.ToString();
			return J("age", age, "paypossible", PayPossible(r.User));
		case "PaymentCoinRecord":
			u = r.User;
			return L(J("current_user_coin", u.FreeCoin + u.ChargeCoin, "coin_record_cnt", u.CoinRecords.Count), "total_coin_record_cnt", "coin_record",
				u.CoinRecords.Select(c => J("coin", c[0], "registdate", c[1], "deletedate", c[2].Length > 0 ? c[2] : "9999/12/31 00:00:00")));
		case "PaymentSendReceipt":
			u = r.User;
			var product = Table("t_coins").FirstOrDefault(c => Col(c, "coin_id") == r["coin_id"]);
			if (product == null)
				throw new Fail(19, "Unknown product.");
			u.LastPurchaseDate = User.Time(DateTime.Now);
			if (Col(product, "type") == "C")
			{
				u.ChargeCoin += int.Parse(Col(product, "cnt"));
				u.CoinRecords.Add(new[] { Col(product, "cnt"), u.LastPurchaseDate, User.Time(DateTime.Now.AddYears(1)) });
			}
			else
				u.NonConsumables.Add(r["coin_id"]);
			return With(Coins(u), UserItems(u));

		// ---- notices, settings and the rest ----
		case "NoticeGetNotice":
		case "NoticeGetNoticeList":
			u = r.User;
			return L(J(), "notice_list", Notices.Select(n => J("n_idx", n[0], "notice_type", n[1], "title", n[2], "content", n[3], "item_id", n[4],
				"is_received", u.ReceivedNotices.Contains(n[0]) ? "Y" : "N", "registdate", "2016-03-01 12:00:00")));
		case "NoticeSetNoticeReceiveItem":
			var notice = Notices.FirstOrDefault(n => n[0] == r["n_idx"] && n[4].Length > 0);
			if (notice == null || !r.User.ReceivedNotices.Add(notice[0]))
				throw new Fail(15, "There is nothing to receive.");
			r.User.AddItem(notice[4], 1);
			return J("res_message", "Received.");
		case "PushSetStatus":
			r.User.PushStatus = r["status"];
			return J("push_status", r.User.PushStatus);
		case "HelpGetQuestionAndAnswerList":
			return L(J(), "question_and_answer_list", new[] { J("title", "How do I recover HP?", "content", "HP recovers one point every 30 minutes."),
				J("title", "How do I change device?", "content", "Issue a transfer code on the old device and enter it on the new one."),
				J("title", "How many coins do I have?", "content", "@CoinDetail") });
		case "TestAppInfo":
			return J("build_ver", "20160314_PM062647");
		case "TestGetRow":
			var rows = Table(r["tablename"]).ToList();
			return J("cnt", rows.Count, "row", new JsonArray(rows.ToArray<JsonNode>()));
		}
		throw new Fail(99, "Unknown request: " + type);
	}

	// ---- parts of the replies ----

	/// <summary>What csGameManager.parsingCoin reads.</summary>
	static JsonObject Coins(User u)
	{
		return J("free_coin", u.FreeCoin, "charge_coin", u.ChargeCoin, "can_billing_coin", 0);
	}

	static JsonObject Hp(User u)
	{
		return J("hp", u.Hp, "ticket_update_time", u.NextHpTime, "ticket_update_max_time", u.FullHpTime);
	}

	/// <summary>What csGameManager.jsoParsingUserItem reads.</summary>
	static JsonObject UserItems(User u)
	{
		var d = L(J("stardust_ticket", u.StardustTicket), "user_items", u.Items.Select(i => J("item_id", i.Key, "cnt", i.Value)));
		return L(L(d, "non_consumable_items", u.NonConsumables.Select(c => J("coin_id", c))), "package_items", u.Packages.Select(p => J("coin_id", p.Key, "cnt", p.Value)));
	}

	/// <summary>What csGameManager.jsoParsingSenarioDefaultInfo reads: the scene given (the user's next one).</summary>
	JsonObject SceneInfo(string sceneId)
	{
		var scene = SceneOf(sceneId);
		var d = J("sce_master_id", sceneId, "scene_thumbnail_url", "", "scene_thumbnail_ver", 0);
		return scene == null ? d : With(d, Pick(scene, SceneKeys));
	}

	static JsonObject Pick(Scene scene, string[] keys)
	{
		var d = new JsonObject();
		foreach (string key in keys)
			d[key] = scene[key];
		return d;
	}

	/// <summary>What csGameManager.jsoParsingUserStatus reads.</summary>
	JsonObject Status(User u)
	{
		return With(Coins(u), UserItems(u), SceneInfo(u.Scene), Hp(u), DetectPoints(u), J("last_purchase_date", u.LastPurchaseDate, "sce_status", u.SceStatus,
			"age", u.Age, "paypossible", PayPossible(u), "first_name", u.FirstName, "last_name", u.LastName, "regist_name", u.NameRegistered ? "Y" : "N", "nick_name", u.FirstName,
			"loginbonus_bonus_id", "", "loginbonus_daydiff", 0, "loginbonus_dayscount", 0, "loginbonus_content", "", "loginbonus_thumbnail", "",
			"loginbonus_complete", "N", "loginbonus_itemscount", 0, "loginbonus_itemscount_before", 0));
	}

	/// <summary>The user status with the map of every title (thief stages and seasons; detect and money map lists).</summary>
	JsonObject MapState(User u)
	{
		var current = SceneOf(u.Scene);
		var d = With(Status(u), J("investigation_sce_id", "", "investigation_time", "", "unread_notice_cnt", UnreadNotices(u),
			"badge_gacha_login_cnt", u.LoginGachaDay == Today() ? 0 : 1, "badge_gacha_stardust_cnt", u.StardustTicket > 0 ? 1 : 0,
			"badge_gacha_mission_cnt", MissionsToReceive(u), "focus_stage_id", current == null ? "" : current.StageId,
			"moviereward_view_limit", 3 - u.MovieRewards, "map_first_time", u.Read.Count == 0 ? "Y" : "N"),
			MissionPopup(u));
		L(d, "stage_list", StageList(u));
		SideViews(u, d);
		L(d, "season_list", _scenes.Select(s => s.SeasonId).Distinct().Select(season => J("sce_season_id", season, "is_purchased", "Y",
			"season_state", StageList(u).Any(s => s["sce_stage_id"].ToString().StartsWith(season) && s["stage_status"].ToString() != "locked") ? "unlock" : "locked",
			"progress", Progress(u, _scenes.Where(s => s.SeasonId == season)))));
		L(d, "notice_list", new JsonObject[0]);
		if (Title == "Money")
			return L(d, "map_user_list", MoneyMapUserList(u));
		if (Title == "Detect")
			return L(d, "map_user_list", DetectMapList(u));
		// the stages the player has reached (a scene read, or the next one to play): money and detect maps open these
		L(d, "map_user_list", Stages().Where(s => s.Any(x => x.Id == u.Scene || u.Read.Contains(x.Id))).Select(s => With(J("sce_stage_id", s[0].StageId, "next_sce_master_id", Next(s[0]), "clear_flag", s.All(x => u.Read.Contains(x.Id)) ? "Y" : "N",
			"next_type", "SN", "consumed_suspect_hp", 0, "initial_consumed_hp", s[0]["consumed_hp"], "is_purchased", "Y", "good_end_clear", "N", "scene_thumbnail_url", "", "scene_thumbnail_ver", 0),
			J("sce_master_id", s[0].Id, "ed_type", s[0]["ed_type"], "consumed_hp", s[0]["consumed_hp"], "scene_thumbnail", s[0]["scene_thumbnail"]))));
		return d;
	}

	IEnumerable<List<Scene>> Stages()
	{
		return _scenes.GroupBy(s => s.StageId).Select(g => g.ToList());
	}

	/// <summary>Thief stage states: read, reading (holds the next scene), locked (after it).</summary>
	List<JsonObject> StageList(User u)
	{
		var stages = Stages().ToList();
		int current = stages.FindIndex(s => s.Any(x => x.Id == u.Scene));
		return stages.Select((s, i) => J("sce_stage_id", s[0].StageId, "sce_master_id", i == current ? u.Scene : s[0].Id,
			"stage_status", s.All(x => u.Read.Contains(x.Id)) ? "read" : i == current ? "reading" : i < current ? "read" : "locked",
			"ed_type", "", "next_type", "SN", "consumed_coin", SceneOf(i == current ? u.Scene : s[0].Id)["consumed_hp"], "open_stage_id", "", "is_purchased", "Y", "play_count", s.Count(x => u.Read.Contains(x.Id)),
			"liar_result", "", "target_id", "", "progress", Progress(u, s))).ToList();
	}

	static string Progress(User u, IEnumerable<Scene> scenes)
	{
		return ((float)scenes.Count(x => u.Read.Contains(x.Id)) / Math.Max(1, scenes.Count())).ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	string Next(Scene scene)
	{
		int i = _scenes.IndexOf(scene);
		return i + 1 < _scenes.Count ? _scenes[i + 1].Id : "";
	}

	/// <summary>
	/// The scenario reply (net.md 5.5). A thief main scene costs its consumed_hp in coins on each way in, as the client
	/// pays it (GameHandlerThief.useCoinForStory: the story's next scene, the map's stage at its consumed_coin), but for
	/// a first-time player's, whom the map sends in unpaid; in the other titles a first reading uses up the scene's HP.
	/// </summary>
	JsonObject Scenario(User u, Scene scene, bool pay)
	{
		int hp;
		int.TryParse(scene["consumed_hp"], out hp);
		if (pay && Title == "Thief")
		{
			if (_scenes.Contains(scene) && u.Read.Count > 0 && !u.Spend(hp))
				throw new Fail(17, "Not enough coins.");
		}
		else if (pay && !u.Read.Contains(scene.Id) && hp > 0)
		{
			if (u.Hp < hp)
				throw new Fail(16, "Not enough HP.");
			u.AddHp(-hp);
		}
		var stage = _scenes.Where(s => s.StageId == scene.StageId).ToList();
		var d = With(Hp(u), J("can_billing_coin", 0, "first_bad_end", 0,
			"stage_row_cnt", stage.Sum(s => s.Rows.Count), "current_row_cnt", stage.TakeWhile(s => s != scene).Sum(s => s.Rows.Count)),
			SceneInfo(scene.Id), Pick(scene, FlagKeys));
		L(d, "select_cnt", "selects", scene.Selects.Select(x => x.DeepClone().AsObject()));
		L(d, "selected_cnt", "selecteds", new JsonObject[0]);
		L(d, "scenario_cnt", "scenarios", scene.Rows.Select(x => x.DeepClone().AsObject()));
		L(d, "pres_sce_img", new JsonObject[0]);
		return L(d, "next_sce_img", new JsonObject[0]);
	}

	/// <summary>The doubt question at index at (none past the end: next_doubt_id "0" and the end type).</summary>
	static JsonObject Doubt(int at, int chain)
	{
		if (at >= Doubts.Length)
			return J("next_doubt_id", "0", "chain_count", chain, "total_number", Doubts.Length, "current_number", Doubts.Length, "ed_type", chain >= Doubts.Length ? "GG" : chain == 0 ? "BB" : "NN");
		return J("next_doubt_id", Doubts[at][0], "content", Doubts[at][1], "correct_msg", "That is right.", "failure_msg", "That is wrong.", "chain_count", chain,
			"consumed_hp", 0, "total_number", Doubts.Length, "current_number", at + 1, "answer", Doubts[at][2], "hint", "N", "ed_type", "");
	}

	/// <summary>Buys a sale of t_items or t_package (or HP by the charge item) with coins.</summary>
	JsonObject Buy(Req r)
	{
		var u = r.User;
		string saleId = r["sale_id"];
		var sale = Table("t_items").Concat(Table("t_package")).FirstOrDefault(i => Col(i, "sale_id") == saleId);
		int cnt = int.TryParse(r["cnt"], out cnt) && cnt > 0 ? cnt : 1;
		if (sale == null && r["item_id"] != HpChargeItem)
			throw new Fail(18, "This item is not on sale.");
		int price = (sale == null ? HpChargePrice : int.Parse(Col(sale, "coin"))) * cnt;
		if (!u.Spend(price))
			throw new Fail(17, "Not enough coins.");
		if (sale == null)
			u.AddHp(cnt);
		else if (Col(sale, "identity") == "P")
			u.Packages[saleId] = u.Packages.GetValueOrDefault(saleId) + cnt;
		else
			u.AddItem(Col(sale, "item_id"), int.Parse(Col(sale, "cnt")) * cnt);
		return With(Coins(u), UserItems(u), Hp(u), J("paid_message", "", "my_coin", u.FreeCoin + u.ChargeCoin, "use_coin", price, "sale_id", saleId));
	}

	/// <summary>The rows of a master table in data/XML (none when there is no such table).</summary>
	IEnumerable<JsonObject> Table(string name)
	{
		string path = Path.Combine(DataDir, "XML", Path.GetFileName(name) + ".xml");
		if (!File.Exists(path))
			return new JsonObject[0];
		return XDocument.Load(path).Root.Elements("row").Select(row => { var d = new JsonObject(); foreach (var col in row.Elements()) d[col.Name.LocalName] = col.Value; return d; }).ToList();
	}

	static string Col(JsonObject row, string column)
	{
		var v = row[column];
		return v == null ? "" : v.ToString();
	}

	/// <summary>The gacha missions of t_gacha_mission: one with a stage or a scene in mission_detail is cleared by reading its scenes, the others by sharing.</summary>
	List<JsonObject> Missions()
	{
		return Table("t_gacha_mission").ToList();
	}

	static string Id(JsonObject mission)
	{
		return Col(mission, "mission_id");
	}

	bool Cleared(User u, JsonObject mission)
	{
		string story = Col(mission, "mission_detail");
		return story.Length > 0 ? _scenes.Where(s => s.Id.StartsWith(story)).All(s => u.Read.Contains(s.Id)) : u.ShareCount > 0;
	}

	int MissionsToReceive(User u)
	{
		return Missions().Count(m => Cleared(u, m) && !u.ReceivedMissions.Contains(Id(m)));
	}

	/// <summary>Missions cleared since the last popup (told once).</summary>
	JsonObject MissionPopup(User u)
	{
		var cleared = Missions().Where(m => Cleared(u, m) && u.AnnouncedMissions.Add(Id(m))).Select(m => J("id", Id(m), "title", Col(m, "title"))).ToList();
		return L(cleared.Count == 0 ? Offer(u) : J("pop_id", "", "pop_kind", ""), "mission_cnt", "mission", cleared);
	}

	static int UnreadNotices(User u)
	{
		return Notices.Count(n => n[4].Length > 0 && !u.ReceivedNotices.Contains(n[0]));
	}

	static string Today()
	{
		return DateTime.Today.ToString("yyyy/MM/dd");
	}
}
