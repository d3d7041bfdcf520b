/*
 * Turns tutorial rows in _dualDic into SceneData pages. makeSceneDataList must run first: it
 * clears the previous results and keeps only rows whose tutorial_master_id belongs to one of the
 * given tutorial masters. It fills each SceneData from the row's columns and its sprite-slot
 * columns through csLoadStoryManager, records used position keys in _listUsedPosKey and sorts the
 * pages by idx. getScenario then filters that cached list for one tutorial. Each makeSceneDataList
 * call replaces both lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class csTutorialDataParser : csXmlParserBase
{
    /// <summary>
    /// Column names of a tutorial row. makeSceneDataList also reads the sprite-slot columns by
    /// building these same names from a slot number. Changing a constant here alone therefore does
    /// not change which column those loops read.
    /// </summary>
    public const string kIDX                    = "idx";
    public const string kTUTORIAL_MASTER_ID     = "tutorial_master_id";
    public const string kPAGE                   = "page";
    public const string kCONTENT                = "content";
    public const string kMOUTH_FRAME            = "mouth_frame";
    public const string kSOUND                  = "sound";
    public const string kVIB                    = "vib";
    public const string kU_CHAR_NO              = "u_char_no";
    public const string kU_CHAR_NO2             = "u_char_no2";
    public const string kU_IMG_NO               = "u_img_no";
    public const string kHEROIN                 = "heroine";
    public const string kBTN1                   = "btn1";
    public const string kBTN1_P                 = "btn1_p";
    public const string kEF_F1                  = "ef_f1";
    public const string kEF_F1_P                = "ef_f1_p";
    public const string kEF_F2                  = "ef_f2";
    public const string kEF_F2_P                = "ef_f2_p";
    public const string kEF_CG1                 = "ef_cg1";
    public const string kEF_CG1_P               = "ef_cg1_p";
    public const string kEF_CG2                 = "ef_cg2";
    public const string kEF_CG2_P               = "ef_cg2_p";
    public const string kIMG1                   = "img1";
    public const string kIMG1_P                 = "img1_p";
    public const string kIMG2                   = "img2";
    public const string kIMG2_P                 = "img2_p";
    public const string kEF_BG1                 = "ef_bg1";
    public const string kEF_BG1_P               = "ef_bg1_p";
    public const string kEF_BG2                 = "ef_bg2";
    public const string kEF_BG2_P               = "ef_bg2_p";
    public const string kBG1                    = "bg1";
    public const string kBG1_P                  = "bg1_p";
    public const string kBG2                    = "bg2";
    public const string kBG2_P                  = "bg2_p";
    public const string kSKIP_FLAG              = "skip_flag";

    public const string kCONTROLLER              = "controller";
    public const string kFRAME                  = "frame";
    public const string kFRAME_POSITION         = "frame_position";
    public const string kFONTSIZE               = "fontsize";
    public const string kPRIORITY               = "priority";
    public const string kALPHA                  = "alpha";
    public const string kTRANSLATE              = "translate";

    /// <summary>
    /// Pages built by the last makeSceneDataList call, sorted by idx. It stays empty until that
    /// call.
    /// </summary>
    private List<SceneData> _sceneDataList = new List<SceneData>();
    /// <summary>
    /// Keys collected by csLoadStoryManager.checkUsedPosition across every kept row of the last
    /// build. The list is cleared at the start of each build.
    /// </summary>
    protected List<string> _listUsedPosKey = new List<string>();

    public Dictionary<string, Dictionary<string, string>> Dic
    {
        get
        {
            return _dualDic;
        }
        set
        {
            _dualDic = value;
        }
    }

    /// <summary>
    /// Returns the live list, not a copy, so its contents change on the next makeSceneDataList
    /// call.
    /// </summary>
    public List<string> ListUsedPosKey { get { return this._listUsedPosKey; } }

    protected override bool isDual()
    {
        return true;
    }

    protected override string getXmlFileName()
    {
        return "XML/t_tutorial_data";
    }

    /// <summary>
    /// There is no null check, so a null key makes ContainsKey throw ArgumentNullException. An
    /// unknown key returns null.
    /// </summary>
    public Dictionary<string, string> getDic(string key)
    {
        if (_dualDic.ContainsKey(key))
        {
            return _dualDic[key];
        }

        return null;
    }

    /// <summary>
    /// infoList must not be null. Every kept row must contain every column read below, or the
    /// dictionary indexer throws KeyNotFoundException. The build then stops part way, leaving the
    /// lists partly filled.
    /// </summary>
    public void makeSceneDataList(List<csTutorialMasterInfo> infoList)
    {
        if (C.IsTutorialDebugLog)
        {
            MyDebug.Log("makeSceneDataList: update to Tutorial Scenario");
        }

        // Both lists are cleared first so pages and keys from a previous build do not mix with
        // this one.
        this._sceneDataList.Clear();
        this._listUsedPosKey.Clear();

        foreach (Dictionary<string, string> row in this._dualDic.Values)
        {
            // Runs a linear search per row, matching TutorialMasterId against the row's column by
            // exact string equality. Rows for other tutorials are skipped entirely.
            if (infoList.Find(x => x.TutorialMasterId.Equals(row[kTUTORIAL_MASTER_ID])) != null)
            {
                int idx = csAssistFunc.ToInt(row[kIDX]);
                string tutorialMasterIdStr = row[kTUTORIAL_MASTER_ID];
                string pageStr = row[kPAGE];
                string contentStr = row[kCONTENT].Replace("@n", "\n");
                string mouthFrameStr = row[kMOUTH_FRAME];
                string soundStr = row[kSOUND];
                // Only the exact text "1" turns vibration on; values such as "true" or " 1" give
                // false.
                bool vibStr = row[kVIB].Equals("1");
                int uCharNo = csAssistFunc.ToInt(row[kU_CHAR_NO]);
                int uCharNo2 = csAssistFunc.ToInt(row[kU_CHAR_NO2]);
                int uImgNo = csAssistFunc.ToInt(row[kU_IMG_NO]);

                string heroineStr = row[kHEROIN];

                // buttton 1個
                string[] btnArr = new string[1];
                string[] btn_pArr = new string[1];
                // Column names are built from the slot number, so i = 0 reads "btn1" and "btn1_p",
                // the same names as kBTN1 and kBTN1_P. The array size and the loop bound must stay
                // equal.
                for (int i = 0; i < 1; i++)
                {
                    int num = i + 1;
                    btnArr[i] = row["btn" + num];
                    btn_pArr[i] = row["btn" + num + "_p"];
                }

                // effect 2個
                string[] ef_fArr = new string[2];
                string[] ef_f_pArr = new string[2];
                // For i = 1 this loop reads "ef_f2" and "ef_f2_p". Each "_p" value lands at the
                // same index as the sprite value it pairs with.
                for (int i = 0; i < 2; i++)
                {
                    int num = i + 1;
                    ef_fArr[i] = row["ef_f" + num];
                    ef_f_pArr[i] = row["ef_f" + num + "_p"];
                }

                // effect 2個
                string[] ef_cgArr = new string[2];
                string[] ef_cg_pArr = new string[2];
                for (int i = 0; i < 2; i++)
                {
                    int num = i + 1;
                    ef_cgArr[i] = row["ef_cg" + num];
                    ef_cg_pArr[i] = row["ef_cg" + num + "_p"];
                }

                // effect 2個BG
                string[] ef_bgArr = new string[2];
                string[] ef_bg_pArr = new string[2];
                for (int i = 0; i < 2; i++)
                {
                    int num = i + 1;
                    ef_bgArr[i] = row["ef_bg" + num];
                    ef_bg_pArr[i] = row["ef_bg" + num + "_p"];
                }

                // background img 2個
                string[] bgArr = new string[2];
                string[] bg_pArr = new string[2];
                for (int i = 0; i < 2; i++)
                {
                    int num = i + 1;
                    bgArr[i] = row["bg" + num];
                    bg_pArr[i] = row["bg" + num + "_p"];
                }

                // img 2個
                string[] imgArr = new string[2];
                string[] img_pArr = new string[2];
                for (int i = 0; i < 2; i++)
                {
                    int num = i + 1;
                    imgArr[i] = row["img" + num];
                    img_pArr[i] = row["img" + num + "_p"];
                }

                int controller = csAssistFunc.ToInt(row[kCONTROLLER]);
                // Frame, controller and font size are parsed to int. Frame position, priority,
                // alpha and translate stay raw strings in SceneData.
                int flame = csAssistFunc.ToInt(row[kFRAME]);
                string framePosition = row[kFRAME_POSITION];
                int fontSize = csAssistFunc.ToInt(row[kFONTSIZE]);

                string priorityString = row[kPRIORITY];
                string alphaStr = row[kALPHA];
                string translateStr = row[kTRANSLATE];

                // SceneData作成
                SceneData tmpData = new SceneData();
                tmpData.idx = idx;
                // sce_master_id holds the tutorial master id here, and it is the field getScenario
                // filters on.
                tmpData.sce_master_id = tutorialMasterIdStr;
                tmpData.page = pageStr;
                tmpData.content = contentStr;
                tmpData.mouth_frame = mouthFrameStr;
                tmpData.sound = soundStr;
                tmpData.vib = vibStr;
                tmpData.u_char_no = uCharNo;
                tmpData.u_char_no2 = uCharNo2;
                tmpData.u_img_no = uImgNo;
                tmpData.frame = flame;
                tmpData.framePosition = framePosition;
                tmpData.controller = controller;
                tmpData.fontsize = fontSize;
                tmpData.priority = priorityString;
                tmpData.alpha = alphaStr;
                tmpData.translate = translateStr;

                // ヒロイン
                if (string.IsNullOrEmpty(heroineStr))
                {
                    // An empty heroine column leaves the first heroine slot null. Otherwise a
                    // SpriteData is created from the column text with an empty second argument.
                    tmpData.heroine[0] = null;
                }
                else
                {
                    tmpData.heroine[0] = new SceneData.SpriteData();
                    tmpData.heroine[0].Init(heroineStr, string.Empty);
                }

                // The last argument is the slot count and matches the array lengths built above:
                // one button and two of each other kind. Images go through setSceneDataImg, which
                // takes no sprite type.
                csLoadStoryManager.setSceneData(btnArr, btn_pArr, ref tmpData.btn, SceneData.SpriteData.SpriteType.BTN, 1);
                csLoadStoryManager.setSceneData(ef_fArr, ef_f_pArr, ref tmpData.ef_f, SceneData.SpriteData.SpriteType.EFFECT_F, 2);
                csLoadStoryManager.setSceneData(ef_cgArr, ef_cg_pArr, ref tmpData.ef_cg, SceneData.SpriteData.SpriteType.EFFECT_CG, 2);
                csLoadStoryManager.setSceneDataImg(imgArr, img_pArr, ref tmpData.img, 2);
                csLoadStoryManager.setSceneData(ef_bgArr, ef_bg_pArr, ref tmpData.ef_bg, SceneData.SpriteData.SpriteType.EFFECT_BG, 2);
                csLoadStoryManager.setSceneData(bgArr, bg_pArr, ref tmpData.bg, SceneData.SpriteData.SpriteType.BG, 2);

                this._sceneDataList.Add(tmpData);

                // Each slot group's values and paired columns are passed with the shared key list,
                // which gathers keys across all kept rows of this build.
                csLoadStoryManager.checkUsedPosition(btnArr, btn_pArr, this._listUsedPosKey);
                csLoadStoryManager.checkUsedPosition(ef_fArr, ef_f_pArr, this._listUsedPosKey);
                csLoadStoryManager.checkUsedPosition(ef_cgArr, ef_cg_pArr, this._listUsedPosKey);
                csLoadStoryManager.checkUsedPosition(imgArr, img_pArr, this._listUsedPosKey);
                csLoadStoryManager.checkUsedPosition(ef_bgArr, ef_bg_pArr, this._listUsedPosKey);
                csLoadStoryManager.checkUsedPosition(bgArr, bg_pArr, this._listUsedPosKey);
            }
        }

        // Rows arrive in dictionary enumeration order, so this subtraction-based sort is what puts
        // pages in idx order. Pages with equal idx have no guaranteed relative order.
        this._sceneDataList.Sort((a, b) => a.idx - b.idx);
    }

    /// <summary>
    /// Returns a new list of pages whose sce_master_id equals the given id, in idx order. The list
    /// is empty if makeSceneDataList has not run or did not include that tutorial.
    /// </summary>
    public List<SceneData> getScenario(string tutorialMasterId)
    {
        return this._sceneDataList.FindAll(x => x.sce_master_id.Equals(tutorialMasterId));
    }
}
