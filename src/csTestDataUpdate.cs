/*
 * Downloads a fixed sequence of master tables from the server, one at a time, and installs each
 * into the matching store on the game manager's StrMgr. Awake builds the ordered table list and
 * caches the game manager. Start takes the first name, and SwapTestData sends a TestGetRow request
 * for it. The response arrives in receiveData, which parses the rows with the branch for the
 * current name, advances with NextTablename and sends the next request, so requests run strictly
 * in sequence. When the list runs out, the component either moves to the login scene or raises
 * evFinishedUpdate and removes itself. Update shows progress on an optional label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csTestDataUpdate : MonoBehaviour
{
	/// <summary>
	/// Callback type for evFinishedUpdate; it takes no arguments and returns nothing.
	/// </summary>
	public delegate void FinishedUpdate();
	/// <summary>
	/// Raised once after the last table is stored, and only when the component runs outside the
	/// update scene (see InitSetOtherScene). It may be left null.
	/// </summary>
	public FinishedUpdate evFinishedUpdate;

	/// <summary>
	/// Server table names. Each one is sent as the tablename request parameter and also selects the
	/// parsing branch in receiveData.
	/// </summary>
	const string kTSTRING = "t_string";
	const string kKEYITEM = "t_keyitems";
	const string kCAMERAWORKS = "t_cameraworks";
	const string kBLURWORKS = "t_blurworks";
	const string kFADE = "t_fade";
	const string kCHARINFO = "t_char_info";
	const string kSCENEPOSITION = "t_scene_position";
	const string kEYEOFFSET = "t_eye_offset";
	const string kIMGS = "t_imgs";
	const string kBGS = "t_bgs";
	const string kEFS = "t_efs";
	const string kCOINS = "t_coins";
	const string kITEMS = "t_items";
	const string kPACKAGE = "t_package";
	const string kTUTORIAL_DATA = "t_tutorial_data";
	const string kTUTORIAL_MASTER = "t_tutorial_master";
	const string kBTNS = "t_btns";
	const string kSHADERS = "t_shaders";
	const string kSHADER_VALUES = "t_shader_values";
	const string kSTAFFROLL = "t_staffroll";
	const string kTRANSLATE = "t_translate";
	const string kDOUBTFAIL = "t_doubt_fail_master";
	const string kDOUBTMASTER = "t_doubt_master";
	const string kSCESEASON = "t_sce_season";
	const string kSCEROUTE = "t_sce_route";
	const string kSCESTAGE = "t_sce_stage";
	const string kSCEMASTER = "t_sce_master";
	const string kCHAR_PROFILE = "t_char_profile";
	const string kCHAR_FILE_INFO = "t_char_file_info";
	const string kDETECT = "t_detect";
	const string kBANNER = "t_set_banner";
	const string kSETPOPUP = "t_set_popup";
	const string kSETPOPUPCOINS = "t_set_popup_coins";
	const string kSCESUBATTRIBUTE = "t_sce_sub_attribute";
	const string kMAPMINI = "t_map_minichara";
	const string kCOIN_RELATION = "t_coins_relation";
	const string kNETA = "t_neta";
	const string kMISSION = "t_mission";
	const string kSIDE_MASTER = "t_ss_master";
	const string kMOE_PHONE = "t_moe_phone";
	const string kEMOTION = "t_emotion";
	const string kGACHA_MISSION = "t_gacha_mission";
	const string kSTORY_INTRODUCTION = "t_story_introduction";
	const string kTHIEF_ANOTHER_MASTER = "t_sce_another_master";

	/// <summary>
	/// True: finishing moves to the login scene. False: finishing raises evFinishedUpdate and
	/// destroys this component.
	/// </summary>
	[SerializeField] private bool _isInTestDataUpdateScene = true;

	/// <summary>
	/// Ordered queue of table names to fetch. Order matters because NextTablename walks it by
	/// index.
	/// </summary>
	private List<string> _updateList;
	/// <summary>
	/// Table currently being fetched. receiveData reads it to choose a parser, so it must still
	/// name the requested table when the response arrives. Null means nothing is left to fetch.
	/// </summary>
	private string _tablename;
	private csGameManager GM;
	/// <summary>
	/// Optional progress label. Update does nothing when it is unassigned.
	/// </summary>
	[SerializeField] private UILabel _msgLabel;
	/// <summary>
	/// Animation time for the dot display, measured in dots rather than seconds.
	/// </summary>
	float _waitTimes;
	private static Dictionary<string, int> aha;
	/// <summary>
	/// Runs before Start, and before any Init call made right after AddComponent, so callers can
	/// replace the defaults set here.
	/// </summary>
	private void Awake()
	{
		// Default fetch order, 24 tables. The first one fetched is t_string and the last is
		// t_sce_another_master.
		var tmp = new List<string>();
		tmp.Add( kTSTRING );
		tmp.Add( kKEYITEM );
		tmp.Add( kCAMERAWORKS );
		tmp.Add( kFADE );
		tmp.Add( kCHARINFO );
		tmp.Add( kSCENEPOSITION );
		tmp.Add( kEYEOFFSET );
		tmp.Add( kIMGS );
		tmp.Add( kBGS );
		tmp.Add( kEFS );
		tmp.Add( kITEMS );
		tmp.Add( kTUTORIAL_DATA );
		tmp.Add( kTUTORIAL_MASTER );
		tmp.Add( kSHADERS );
		tmp.Add( kSHADER_VALUES );
		tmp.Add( kBTNS );

		tmp.Add( kSCESEASON );
		tmp.Add( kSCESTAGE );
		tmp.Add( kCHAR_PROFILE );

		tmp.Add( kTRANSLATE );
		tmp.Add( kCOINS );
		tmp.Add( kEMOTION );
	tmp.Add(kGACHA_MISSION);
		tmp.Add( kTHIEF_ANOTHER_MASTER );

		_updateList = tmp;

		// Cached here because both SwapTestData and receiveData use the game manager's network and
		// string managers.
		GM = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();

		// Restarts the dot animation in Update from zero.
		_waitTimes = 0;
	}

	// Use this for initialization
	void Start()
	{
		// An empty list leaves _tablename null, so SwapTestData goes straight to the finishing
		// path without sending any request.
		if( 0 < _updateList.Count )
			_tablename = _updateList[0];

		SwapTestData();
	}

	/// <summary>
	/// Call between AddComponent and Start so that finishing raises evFinishedUpdate instead of
	/// changing scenes.
	/// </summary>
	public void InitSetOtherScene()
	{
		_isInTestDataUpdateScene = false;
	}

	/// <summary>
	/// Replaces the 24-table default with t_staffroll alone. Call after Awake and before Start;
	/// Start reads the first entry, and a later Awake would overwrite the list.
	/// </summary>
	public void InitStaffRollOnly()
	{
		var tmp = new List<string>();
		tmp.Add( kSTAFFROLL );
		_updateList = tmp;
	}

	// Update is called once per frame
	void Update()
	{
		if( _msgLabel != null )
		{
			// While a table is pending, the label shows its name, for example "update:t_imgs".
			if( !string.IsNullOrEmpty( _tablename ) )
			{
				_msgLabel.text = "update:" + _tablename;
			}
			else
			{
				// Once fetching is done, the dots grow at six per second. After 0.5 s, _waitTimes
				// is 3, so the label shows "...". Nothing caps the count.
				_waitTimes += Time.deltaTime * 6;
				var msg = string.Empty;
				for( int i = 0; i < (int)_waitTimes; i++ )
				{
					msg += ".";
				}
				_msgLabel.text = msg;
			}
		}
	}

	/// <summary>
	/// Advances _tablename to the entry after it in _updateList, or to null after the last one. It
	/// does nothing once _tablename is already null.
	/// </summary>
	private void NextTablename()
	{
		if( _tablename != null )
		{
			// IndexOf finds the first match. For t_string at index 0, save is 1, which gives
			// t_keyitems. A name missing from the list gives -1 + 1 = 0, which restarts at the
			// first entry.
			int save = _updateList.IndexOf( _tablename ) + 1;
			// For the last default entry, at index 23, save is 24, which equals Count, so
			// _tablename becomes null and the next SwapTestData finishes.
			_tablename = save < _updateList.Count ? _updateList[save] : null;
		}
	}

	/// <summary>
	/// Either sends the request for _tablename or, when it is null, runs the finishing step.
	/// receiveData calls this again after each table, which drives the whole sequence.
	/// </summary>
	private void SwapTestData()
	{
		if( _tablename == null )
		{
			if( _isInTestDataUpdateScene )
			{
				// Scene change is deferred through MoveNextScene, which waits 0.6 s.
				StartCoroutine( MoveNextScene() );
			}
			else
			{
				// Listeners run before the component is removed.
				if( evFinishedUpdate != null ) evFinishedUpdate();

				// Destroys only this component; the GameObject and its other components stay.
				Destroy( this );
			}
			return;
		}
		// Request parameters are given as a flat name/value pair: the parameter name followed by
		// its value.
		string[] paramStr =
		{
			"tablename", // テーブル名
			_tablename,
		};
		// receiveData is passed as the response handler for this request.
		GM.NetMgr.SendPacket( paramStr, csNetManager.Url_Type.TestGetRow, gameObject, receiveData );
	}

	/// <summary>
	/// Builds a one-column lookup from the rows under res_data/key. columnKey supplies the
	/// dictionary key and column supplies the value. The row count comes from res_data/cnt.
	/// </summary>
	private Dictionary<string, string> parseSingleDic( string key, JSONObject jso, string columnKey, string column )
	{
		var dic = new Dictionary<string, string>();

		int cnt = jsoUtil.jsoIntRead( jso, "res_data", "cnt" );
		for( int i = 0; i < cnt; i++ )
		{
			var a = jsoUtil.jsoStringRead( jso, "res_data", key, i, columnKey );
			var b = jsoUtil.jsoStringRead( jso, "res_data", key, i, column );

			// 登録済みならスルー
			if( dic.ContainsKey( a ) ) continue;

			// The first row with a given key wins. For rows ("1","A") then ("1","B"), the result
			// is {"1":"A"}.
			dic.Add( a, b );
		}
		return dic;
	}

	/// <summary>
	/// Builds one dictionary per row, keyed by column name, and indexes those dictionaries by the
	/// row's columnKey value. columnKey must appear in columns, or the colDic lookup below throws
	/// KeyNotFoundException. A repeated name in columns makes colDic.Add throw.
	/// </summary>
	private Dictionary<string, Dictionary<string, string>> parseDic( string key, JSONObject jso, string columnKey, string[] columns )
	{
		var dic = new Dictionary<string, Dictionary<string, string>>();

		int cnt = jsoUtil.jsoIntRead( jso, "res_data", "cnt" );
		for( int i = 0; i < cnt; i++ )
		{
			var colDic = new Dictionary<string, string>();
			// Every listed column is stored for every row, so lookups by column name always find
			// an entry.
			foreach( var col in columns )
			{
				string str = jsoUtil.jsoStringRead( jso, "res_data", key, i, col );
				// Missing or empty cells become string.Empty, so stored values are never null.
				if( string.IsNullOrEmpty( str ) )
					str = string.Empty;
				colDic.Add( col, str );
			}

			// 登録済みならスルー
			if( dic.ContainsKey( colDic[columnKey] ) ) continue;

			// The first row with a given key wins, and later rows with the same key are dropped.
			dic.Add( colDic[columnKey], colDic );
		}
		return dic;
	}

	/// <summary>
	/// Same row building as parseDic, but rows that share a columnKey value are kept together in a
	/// list, in response order. For rows whose name is A, A, B, the result is A: [row0, row1] and
	/// B: [row2].
	/// </summary>
	private Dictionary<string, List<Dictionary<string, string>>> parseDicList( string key, JSONObject jso, string columnKey, string[] columns )
	{
		var dic = new Dictionary<string, List<Dictionary<string, string>>>();

		int cnt = jsoUtil.jsoIntRead( jso, "res_data", "cnt" );
		for( int i = 0; i < cnt; i++ )
		{
			var colDic = new Dictionary<string, string>();
			foreach( var col in columns )
			{
				string str = jsoUtil.jsoStringRead( jso, "res_data", key, i, col );
				if( string.IsNullOrEmpty( str ) )
					str = string.Empty;
				colDic.Add( col, str );
			}

			if( dic.ContainsKey( colDic[columnKey] ) )
			{
				dic[colDic[columnKey]].Add( colDic );
			}
			else
			{
				var tmp = new List<Dictionary<string, string>>();
				tmp.Add( colDic );
				dic.Add( colDic[columnKey], tmp );
			}
		}

		return dic;
	}

	/// <summary>
	/// Small delay before changing scenes, so the dotted "done" label is visible briefly.
	/// </summary>
	private IEnumerator MoveNextScene()
	{
		yield return new WaitForSeconds( 0.6f );
		GM.MoveSceneNoStack( csGameManager.SceneState.LOGIN, new csSceneSwapData() );
	}

	/// <summary>
	/// Response handler for each TestGetRow request. The type argument is not consulted; the parser
	/// is chosen from _tablename.
	/// </summary>
	bool receiveData( csNetManager.Url_Type type, string jsonStr )
	{
		// Null or empty input returns false, and no further request is sent.
		if( jsonStr == null || jsonStr.Equals( string.Empty ) )
		{
			return false;
		}

		JSONObject jso = new JSONObject( jsonStr );

		// Only a passing result check stores the table and requests the next one. On failure, true
		// is returned and the sequence stops at this table.
		if( jsoUtil.jsoResultCheck( jso ) )
		{
			// Each case assigns a new dictionary, replacing that store's previous contents
			// entirely. Names without a case fall through to default and are skipped without
			// storing anything.
			switch( _tablename )
			{
				// String tables map a_strIdx to a_string.
				case kTSTRING:
					{
						string key = "a_strIdx";
						string column = "a_string";
						GM.StrMgr.TString.Dic = parseSingleDic( "row", jso, key, column );
					}
					break;
				case kKEYITEM:
					{
						string key = "a_strIdx";
						string column = "a_string";
						GM.StrMgr.KeyItems.Dic = parseSingleDic( "row", jso, key, column );
					}
					break;
				// Camera tween settings keyed by their key column. When keys repeat, the first row
				// is kept.
				case kCAMERAWORKS:
					{
						string key = "key";
						string[] columns = { "idx", "key", "duration", "delay", "type", "ease_type", "loop_type", "to_pos_x", "to_pos_y", "to_pos_z", "from_pos_x", "from_pos_y", "from_pos_z", "to_rotate_z", "from_rotate_z", "is_camerashake" };
						GM.StrMgr.Cameraworks.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kBLURWORKS:
					{
						string key = "key";
						string[] columns = { "idx", "key", "duration", "delay", "type", "ease_type", "loop_type", "to", "from", "blur_rate", "shader_idx" };
						GM.StrMgr.BlurWorks.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kFADE:
					{
						string key = "key";
						string[] columns = { "idx", "key", "duration", "delay", "fade_type", "ease_type", "offset_x", "offset_y", "rotate_z", "r", "g", "b", "reverse_h", "reverse_v", "use_alpha", "split_h", "split_v", "dispersion", "waves", "fill_direction", "invert_fill" };
						GM.StrMgr.Fade.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kCHARINFO:
					{
						string key = "u_char_no";
						string[] columns = { "u_char_no", "name", "eye_speed", "eye_interval", "eye_interval_range", "mouse_speed", "color" };
						GM.StrMgr.CharInfo.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kSCENEPOSITION:
					{
						string key = "pos";
						string[] columns = { "pos", "type", "x", "y", "z", "reverse_h" };
						GM.StrMgr.ScenePosition.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kEYEOFFSET:
					{
						string key = "img_name";
						string[] columns = { "img_name", "x", "y" };
						GM.StrMgr.EyeOffset.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kIMGS:
					{
						string key = "name";
						string[] columns = { "name", "u_char_no", "rear_img", "front_img", "ani_file", "eye", "mouth", "mouth_frame", "animation", "img", "doubt_fail_face_id", "offsetx", "offsety", "cnt", "shader" };
						GM.StrMgr.Imgs.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kBGS:
					{
						string key = "name";
						string[] columns = { "name", "ani_file", "animation", "img", "cnt", "width", "height", "shader" };
						GM.StrMgr.Bgs.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kEFS:
					{
						string key = "name";
						string[] columns = { "name", "ani_file", "animation", "img", "cnt", "width", "height", "u_char_no", "shader" };
						GM.StrMgr.Efs.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kDOUBTFAIL:
					{
						string key = "idx";
						string[] columns = { "idx", "char_no", "fail_dialogue", "doubt_fail_pose_id" };
						GM.StrMgr.DoubtFail.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kDOUBTMASTER:
					{
						string key = "doubt_local_id";
						string[] columns = { "idx", "doubt_local_id", "doubt_face_id", "kita_pt", "doubt_hint" };
						GM.StrMgr.DoubtMaster.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kCOINS:
					{
						string key = "coin_id";
						string[] columns = { "coin_id", "name", "cnt", "usd", "price", "price_discount", "state", "contents", "a_payment_id", "i_payment_id", "t_payment_id", "n_payment_id", "sort", "identity", "type", "thumbnail", "buying_limits" };
						GM.StrMgr.Coin.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kITEMS:
					{
						string key = "sale_id";
						string[] columns = { "sale_id", "item_id", "state", "kind", "category", "name", "contents", "cnt", "coin", "link_item", "sale_startdate", "sale_enddate", "sort", "discount_startdate", "discount_enddate", "thumbnail", "identity" };
						GM.StrMgr.Items.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kPACKAGE:
					{
						string key = "sale_id";
						string[] columns = { "sale_id", "item_id", "state", "kind", "category", "name", "contents", "cnt", "coin", "link_item", "sale_startdate", "sale_enddate", "sort", "discount_startdate", "discount_enddate", "identity" };
						GM.StrMgr.Package.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kTUTORIAL_DATA:
					{
						string key = "idx";
						string[] columns = { "idx", "tutorial_master_id", "page", "content", "mouth_frame", "sound", "vib", "u_char_no", "u_char_no2", "u_img_no", "heroine", "btn1", "btn1_p", "ef_f1", "ef_f1_p", "ef_f2", "ef_f2_p", "ef_cg1", "ef_cg1_p", "ef_cg2", "ef_cg2_p", "img1", "img1_p", "img2", "img2_p", "ef_bg1", "ef_bg1_p", "ef_bg2", "ef_bg2_p", "bg1", "bg1_p", "bg2", "bg2_p", "skip_flag", "controller", "frame", "frame_position", "fontsize", "priority", "alpha", "translate" };
						GM.StrMgr.TutorialData.Dic = parseDic( "row", jso, key, columns );

						// Logs every row as its key, a colon, then all column values joined with
						// no separator.
						var dic = GM.StrMgr.TutorialData.Dic;
						foreach( var i in dic.Keys )
						{
							var device = dic[i];
							string value = string.Empty;
							foreach( var j in device.Keys )
							{
								value += device[j];
							}
							Debug.Log( i + ":" + value );
						}
					}
					break;
				case kTUTORIAL_MASTER:
					{
						string key = "tutorial_master_id";
						string[] columns = { "idx", "tutorial_master_id", "scene", "start_type", "type_detail", "flow" };
						GM.StrMgr.TutorialMaster.Dic = parseDic( "row", jso, key, columns );

						var dic = GM.StrMgr.TutorialMaster.Dic;
						foreach( var i in dic.Keys )
						{
							var device = dic[i];
							string value = string.Empty;
							foreach( var j in device.Keys )
							{
								value += device[j];
							}
							Debug.Log( i + ":" + value );
						}
					}
					break;
				case kBTNS:
					{
						string key = "name";
						string[] columns = { "name", "atlas_file", "sprite_name", "img", "title", "r", "g", "b", "width", "height", "event" };
						GM.StrMgr.Btns.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kSHADERS:
					{
						string key = "name";
						string[] columns = { "name", "file_name" };
						GM.StrMgr.Shaders.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kSHADER_VALUES:
					{
						string key = "idx";
						string[] columns = { "idx", "name", "type", "property", "value" };
						// Shader values are stored twice: once per row keyed by idx, and once
						// grouped by name so all values for one shader can be read together.
						GM.StrMgr.ShaderValues.Dic = parseDic( "row", jso, key, columns );

						// The same parsed response is reused with a different key; columns is
						// unchanged.
						key = "name";
						GM.StrMgr.ShaderValues.ListDic = parseDicList( "row", jso, key, columns );
					}
					break;
				case kSTAFFROLL:
					{
						string key = "name";
						string[] columns = { "start_frame", "name", "delay", "duration", "start_pos_x", "start_pos_y", "vec_x", "vec_y", "start_scale_x", "start_scale_y", "end_scale_x", "end_scale_y", "start_rotation", "end_rotation", "depth", "type", "params" };
						GM.StrMgr.StaffRoll.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kTRANSLATE:
					{
						string key = "key";
						string[] columns = { "idx", "key", "duration", "delay", "ease_type", "loop_type", "to_pos_x", "to_pos_y", "to_pos_z", "from_pos_x", "from_pos_y", "from_pos_z", "to_rotate_z", "from_rotate_z", "to_scale_x", "to_scale_y", "from_scale_x", "from_scale_y", "to_alpha", "from_alpha" };
						GM.StrMgr.Translate.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kSCESEASON:
					{
						string key = "sce_season_id";
						string[] columns = { "sce_season_id", "season_title", "season_sub_title", "thumbnail", "view", "public", "price", "ss_list" };
						GM.StrMgr.SceSeason.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kSCEROUTE:
					{
						string key = "sce_route_id";
						string[] columns = { "sce_route_id", "route_title", "route_sub_title", "thumbnail" };
						GM.StrMgr.SceRoute.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kSCESTAGE:
					{
						string key = "sce_stage_id";
						string[] columns = { "sce_stage_id", "stage_title", "stage_sub_title", "thumbnail" };
						// This comma-separated list replaces the array above, so these ten columns
						// are the ones parsed.
						columns = "sce_stage_id,stage_title,stage_sub_title,thumbnail,sort,page_group,char_no,side_type,ss_date,public".Split( ',' );
						GM.StrMgr.SceStage.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kSCEMASTER:
					{
						string key = "sce_master_id";
						string[] columns = { "idx", "sce_master_id", "scene_title", "scene_sub_title", "scene_ed_flag", "stage_ed_flag", "route_ed_flag", "ed_type", "consumed_hp", "sce_type", "doubts_flag", "thumbnail" };
						GM.StrMgr.SceMaster.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kCHAR_PROFILE:
					{
						string key = "idx";
						string[] columns = { "idx", "char_no", "unlock_stage_id", "thumbnail", "image", "image_name", "image_background", "name_last", "name_first", "furigana_last", "furigana_first", "listname", "codename", "constellations", "blood_type", "skill", "profile", "sort" };
						GM.StrMgr.CharProfile.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kCHAR_FILE_INFO:
					{
						string key = "key";
						string[] columns = { "key", "char_no", "unlock_stage_id", "info_icon", "info_file", "info_text", "sort" };
						GM.StrMgr.CharFileInfo.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kDETECT:
					{
						string key = "idx";
						string[] columns = { "idx", "detect_id", "char_no", "title", "content" };
						GM.StrMgr.Detect.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kBANNER:
					{
						string key = "banner_id";
						string[] columns = { "banner_id", "status", "banner_path", "type", "platform", "banner_detail", "release_date", "finish_date", "modify_date" };
						GM.StrMgr.Banner.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kSCESUBATTRIBUTE:
					{
						string key = "idx";
						string[] columns = { "idx", "sce_stage_id", "view_type", "view_type_value", "title", "sub_contents", "char_img", "char_msg", "btn_img", "btn_msg", "item_type", "sale_id" };
						GM.StrMgr.SceSubAttribute.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kSETPOPUP:
					{
						string key = "popup_id";
						string[] columns = { "popup_id", "sce_master_id", "status", "type", "title", "detail", "img_path" };
						GM.StrMgr.SetPopup.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kSETPOPUPCOINS:
					{
						string key = "popup_id";
						string[] columns = { "popup_id", "coin_id", "button_name", "button_type" };
						// Popup buttons are grouped by popup_id, because one popup can have
						// several coin buttons.
						GM.StrMgr.SetPopupCoins.ListDic = parseDicList( "row", jso, key, columns );
					}
					break;
				case kMAPMINI:
					{
						string key = "idx";
						string[] columns = { "idx", "type", "char_img_01", "char_img_02", "message", "font_size", "popup_id" };
						GM.StrMgr.MapMini.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kCOIN_RELATION:
					{
						string key = "coin_id";
						string[] columns = { "coin_id", "other_coin_id" };
						// Each coin_id maps to the list of all its related-coin rows.
						GM.StrMgr.CoinRelation.ListDic = parseDicList( "row", jso, key, columns );
					}
					break;
				case kNETA:
					{
						string key = "neta_id";
						string[] columns = { "neta_id", "sce_stage_id", "title", "img", "exam_time", "open_condition", "success_rate", "investigation_cnt" };
						GM.StrMgr.Neta.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kMISSION:
					{
						string key = "sce_stage_id";
						string[] columns = { "sce_stage_id", "label", "require_item_id", "start_content", "start_img", "end_content", "end_img", "clear_item" };
						GM.StrMgr.Mission.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kSIDE_MASTER:
					{
						string key = "sce_master_id";
						string[] columns = { "sce_master_id", "type", "detail", "thumbnail", "thumbnail_type", "clear_item", "lock_message", "item_id", "part_a", "part_b" };
						GM.StrMgr.SideMaster.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kMOE_PHONE:
					{
						string key = "idx";
						string[] columns = { "idx", "talk_type", "talk_group", "char_no", "content_type", "content", "delay", "read_delay" };
						GM.StrMgr.MoePhone.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kEMOTION:
					{
						// Emotion maps each org value to a filename.
						string key = "org";
						string column = "filename";
						GM.StrMgr.Emotion.Dic = parseSingleDic( "row", jso, key, column );

					}
					break;
				case kGACHA_MISSION:
					{
						string key = "mission_id";
						string[] columns = { "mission_id", "title", "status", "mission_type", "mission_detail", "reward_cnt", "sort" };
						GM.StrMgr.GachaMission.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				case kSTORY_INTRODUCTION:
					{
						break;
					}
				case kTHIEF_ANOTHER_MASTER:
					{
						// Rows are keyed by ss_date, so only the first row for each date is kept.
						string key = "ss_date";
						string[] columns = { "ss_date", "stage_title", "thumbnail" };
						GM.StrMgr.SceAnotherMaster.Dic = parseDic( "row", jso, key, columns );
					}
					break;
				default:
					break;
			}
			// Advance before sending, because SwapTestData reads _tablename to build the next
			// request or to finish.
			NextTablename();
			SwapTestData();
		}

		return true;
	}

}
