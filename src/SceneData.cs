/*
 * Holds the data for one story scene row. setData fills the scalar fields, and per-layer
 * SpriteData arrays plus a LightData describe what is shown. SpriteData.Init overloads look an
 * image key up through the C.GM().StrMgr tables and build a colon-separated descriptor, which
 * setAni1 splits into file type, filename, animation names, position and count. Position strings
 * of the form base(sub values) are cut at the first '(' and the sub values are parsed apart by
 * csAssistFunc.GetSubValues. ImgNameData splits underscore-separated image keys, LightData parses
 * its own colon-separated string, and GetSpriteData finds a sprite by any of its derived names.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Object = UnityEngine.Object;

//シーン単位データクラス
public class SceneData
{
    public int idx;
    public string sce_master_id;
    public string small_id;
    public string page; 
    public string action_id;
    public string link;
    public string content;
    public string mouth_frame;
    public int fontsize;
    public string priority;
    public string alpha;
    public string translate;
    public string dof;
    public string shader;
    public string animation;
    public string sound;
    public string bgm;
    public bool vib;
    public int u_char_no;
    public int u_char_no2;
    public int u_img_no;
    public int frame;
    public string mFramePosition;
    public int controller;
    public string cam;
    public string delay;
    /// <summary>
    /// Every slot starts null until filled elsewhere; GetSpriteData skips null slots, so partly
    /// filled arrays are fine there.
    /// </summary>
    public SpriteData[] bg = new SpriteData[2];
    public SpriteData[] img = new SpriteData[7];
    public SpriteData[] ef_cg = new SpriteData[4];
    public SpriteData[] ef_bg = new SpriteData[2];
    public SpriteData[] heroine = new SpriteData[1];
    public SpriteData[] ef_f = new SpriteData[3];
    public SpriteData[] btn = new SpriteData[1];
    /// <summary>
    /// A fresh LightData has a null org, so isNone is true until Init is given a non-empty string.
    /// </summary>
    public LightData light = new LightData();

	//Debug用
	public static csStoryDataManager dataManager = null;

    /// <summary>
    /// Whatever csAssistFunc.GetSubValues returned for the last framePosition assignment; it stays
    /// null until framePosition is first set.
    /// </summary>
    private Dictionary<string,string> mFramePositionSubValues;

    public Dictionary<string, string> framePositionSubValues
    {
        get
        {
            return mFramePositionSubValues;
        }
    }

    /// <summary>
    /// The getter returns only the text before the first '('. The full string is not kept, so the
    /// parenthesised part survives only in framePositionSubValues.
    /// </summary>
    public string framePosition
    {
        get
        {
            return mFramePosition;
        }
        set
        {
            string data = value;
            mFramePositionSubValues = csAssistFunc.GetSubValues(data);
            // Split('(') keeps the text before the first '('; for example "L(x=1)" stores "L".
            // Unlike SpriteData.position, a null value is not replaced with an empty string here,
            // so data.Split fails on null.
            string[] list = data.Split('(');
            data = list[0];
            mFramePosition = data;
        }
    }

    /// <summary>
    /// Copies each argument into its field. sce_master_id, the sprite arrays and light are not
    /// touched here and must be set separately.
    /// </summary>
    public void setData(int idx,
                       string smallId,
                       string page,
                       string actionId,
                       string link,
                       string content,
                       string mouthFrame,
                       string animation,
                       string sound,
                       string bgm,
                       bool vib,
                       int uCharNo,
                       int uCharNo2,
                       int uImgNo,
                       int frame,
                       string framePosition,
                       int controller,
                       string cam,
                       int fontSize,
                       string priority,
                       string alpha,
                       string translate,
                       string dof,
                       string shader,
                       string delay)
    {
        this.idx = idx;
        this.small_id = smallId;
        this.page = page;
        this.action_id = actionId;
        this.link = link;
        this.content = content;
        this.mouth_frame = mouthFrame;
        this.animation = animation;
        this.sound = sound;
        this.bgm = bgm;
        this.vib = vib;
        this.u_char_no = uCharNo;
        this.u_char_no2 = uCharNo2;
        this.u_img_no = uImgNo;
        this.frame = frame;
        // Assigned through the property rather than mFramePosition, so the sub-value dictionary is
        // refreshed together with the base position.
        this.framePosition = framePosition;
        this.controller = controller;
        this.cam = cam;
        this.fontsize = fontSize;
        this.priority = priority;
        this.alpha = alpha;
        this.translate = translate;
        this.dof = dof;
        this.shader = shader;
        this.delay = delay;
    }

    /// <summary>
    /// Scans bg, img, ef_cg, ef_bg, heroine, ef_f and btn in that order, and each array by index.
    /// It returns the first non-null sprite whose animation name, mouth animation name, front or
    /// rear image filename, or atlas name equals key. It returns null for a null or empty key, or
    /// when nothing matches.
    /// </summary>
    public SpriteData GetSpriteData(string key)
    {
        // An empty key must be rejected before the scan. Fullname and FullnameMouse return an
        // empty string for sprites without animation names, and an empty key would match them.
        if (string.IsNullOrEmpty(key)) return null;

        // 要素を追加するために List<T> を作る
        var spriteList = new List<SpriteData[]>();
        spriteList.Add(this.bg);
        spriteList.Add(this.img);
        spriteList.Add(this.ef_cg);
        spriteList.Add(this.ef_bg);
        spriteList.Add(this.heroine);
        spriteList.Add(this.ef_f);
        spriteList.Add(this.btn);

        // The first match wins. When two layers hold sprites with the same name, the one in the
        // earlier array of this list is returned.
        foreach (var array in spriteList)
        {
            foreach (var spriteData in array)
            {
                if (spriteData == null) continue;
                // Fullname is filename plus aniname. For example, filename "a" with aniname "b"
                // matches key "ab".
                if (
                    (spriteData.Fullname != null && key.Equals(spriteData.Fullname))
                    || (spriteData.FullnameMouse != null && key.Equals(spriteData.FullnameMouse))
                )
                {
                    return spriteData;
                }

                if (
                    (spriteData.frontImgFilename != null && key.Equals(spriteData.frontImgFilename))
                    || (spriteData.rearImgFilename != null && key.Equals(spriteData.rearImgFilename))
                )
                {
                    return spriteData;
                }

                // FullnameAtlas joins filename and spriteName without an empty check. A sprite
                // that has only a filename (spriteName null) therefore matches a key equal to that
                // bare filename.
                if (spriteData.FullnameAtlas != null && key.Equals(spriteData.FullnameAtlas))
                {
                    return spriteData;
                }
            }
        }
        return null;
    }

    //imgの画像の名前の解決クラス
    public class ImgNameData
    {
        public const char C_SEPARATED = '_';
        /// <summary>
        /// Every part setter ignores the value "00", so that part keeps its previous value; this
        /// lets SetImgNameData overlay only some parts of an existing name.
        /// </summary>
        public const string S_THROUGH = "00";

        private string _charName;
        private string _pose;
        private string _clothes;
        private string _face;
        private string _faceIdx;

        /// <summary>
        /// Set from the first non-empty string passed to SetImgNameData and never replaced
        /// afterwards. ResetOrginal, isOriginalName and Copy all refer back to this first name.
        /// </summary>
        private string org = string.Empty;

        public string charName
        {
            set
            {
                // value.Equals is called on the incoming value, so a null part cannot be assigned
                // through these setters.
                if (!value.Equals(S_THROUGH))
                {
                    this._charName = value;
                }
            }
            get
            {
                return this._charName;
            }
        }

        public string pose
        {
            set
            {
                if (!value.Equals(S_THROUGH))
                {
                    this._pose = value;
                }
            }
            get
            {
                return this._pose;
            }
        }

        public string clothes
        {
            set
            {
                if (!value.Equals(S_THROUGH))
                {
                    this._clothes = value;
                }
            }
            get
            {
                return this._clothes;
            }
        }

        public string face
        {
            set
            {
                if (!value.Equals(S_THROUGH))
                {
                    this._face = value;
                }
            }
            get
            {
                return this._face;
            }
        }

        public string faceIdx
        {
            set
            {
                if (!value.Equals(S_THROUGH))
                {
                    this._faceIdx = value;
                }
            }
            get
            {
                return this._faceIdx;
            }
        }

        /// <summary>
        /// Splits on '_' and assigns the parts in order to charName, pose, clothes, face and
        /// faceIdx. Missing trailing parts keep their current values, and parts after the fifth are
        /// dropped. For example, "a_b_c" on a fresh object sets three parts and leaves face and
        /// faceIdx null; a later "00_00_00_d" changes only face, to "d".
        /// </summary>
        public void SetImgNameData(string data)
        {
            // Only the first call's input is recorded, so later calls act as edits relative to it.
            if (string.IsNullOrEmpty(org)) { org = string.Copy(data); }

            string[] str = data.Split(C_SEPARATED);
            if (1 <= str.Length) { this.charName = str[0]; }
            if (2 <= str.Length) { this.pose = str[1]; }
            if (3 <= str.Length) { this.clothes = str[2]; }
            if (4 <= str.Length) { this.face = str[3]; }
            if (5 <= str.Length) { this.faceIdx = str[4]; }
        }

        /// <summary>
        /// Reapplies the original string over the current parts. Parts the original lacks keep
        /// their edited values: with original "a_b_c" and face later set to "d", face stays "d".
        /// Parts that are "00" in the original are also skipped.
        /// </summary>
        public void ResetOrginal()
        {
            SetImgNameData(org);
        }

        /// <summary>
        /// The first three parts are always joined, so null parts contribute empty text; face and
        /// faceIdx are appended only when non-empty. For example, parts a, b, c and d with no
        /// faceIdx give "a_b_c_d".
        /// </summary>
        public string GetImgName()
        {
            string imgName = this.charName + C_SEPARATED + this.pose + C_SEPARATED + this.clothes;
            if (!string.IsNullOrEmpty(this.face))
            {
                imgName += (C_SEPARATED + this.face);
            }
            if (!string.IsNullOrEmpty(this.faceIdx))
            {
                imgName += (C_SEPARATED + this.faceIdx);
            }
            return imgName;
        }

        public static string[] SplitFaceId(string faceId)
        {
            return faceId.Split(C_SEPARATED);
        }

        /// <summary>
        /// True only when the rebuilt name equals the original text exactly. An original such as
        /// "a_b_c_" never matches, because GetImgName drops the empty face part and returns
        /// "a_b_c".
        /// </summary>
        public bool isOriginalName()
        {
            return org.Equals(GetImgName());
        }

        /// <summary>
        /// Built only from the source's original string, so edits made to the source after its
        /// first SetImgNameData are not carried over.
        /// </summary>
        public static ImgNameData Copy(ImgNameData data)
        {
            ImgNameData result = new ImgNameData();
            result.SetImgNameData(data.org);
            return result;
        }
    }

    /// <summary>
    /// One displayed sprite slot. The Init overloads resolve a key to a descriptor string and
    /// setAni1 parses it; _org keeps that descriptor, and it is what isNone, IsNullOrEmpty and
    /// Equals compare.
    /// </summary>
    public class SpriteData
    {
        public enum SpriteType
        {
            NONE = 0,
            BG,
            IMG,
            EFFECT_BG,
            EFFECT_CG,
            EFFECT_F,
            BTN,
        }

        /// <summary>
        /// Chosen by setAni1 from the descriptor. Tag "I" gives ZMG. Otherwise buttons get ATLAS,
        /// and other types get ANI for five fields or ANIMSG for six.
        /// </summary>
        public enum FileType
        {
            NONE = 0,
            ZMG,
            ANI,
            ANIMSG,
            ATLAS,
        }

        public enum PlayType
        {
            NONE = 0,
            CHANGE_ANI,
            CHANGE_MES,
        }

        public SpriteType spriteType;
        public FileType fileType;
        public string filename;
        public string aniname;
        public string aninameMouth;
        public string spriteName;
        public string shader;

        public string btnTitle;
        public string btnEvent;
        public float btnTitleR;
        public float btnTitleG;
        public float btnTitleB;

        private Dictionary<string, string> mSubValues;

        public Dictionary<string, string> SubValues
        {
            get
            {
                return mSubValues;
            }
        }

        /// <summary>
        /// Setting stores the text before the first '(' in mPosition and parses the whole string
        /// into mSubValues, with null treated as an empty string. Writing mPosition directly skips
        /// this and leaves mSubValues unchanged.
        /// </summary>
        public string position
        {
            get
            {
                return mPosition;
            }
            set
            {
                string data = value;

                if (data == null) data = string.Empty;

                mSubValues = csAssistFunc.GetSubValues(data);
                string[] list = data.Split('(');
                data = list[0];
                mPosition = data;
            }
        }
        public string mPosition;

        /// <summary>
        /// Rebuilds the string as mPosition followed by "(key=value,...)" in the dictionary's
        /// enumeration order. For example, "L" with entries x=1 and y=2 gives "L(x=1,y=2)". The
        /// parentheses are added whenever mSubValues is non-null, even if it has no entries.
        /// </summary>
        public string orgPosition
        {
            get
            {
                string data = mPosition;
                if (mSubValues != null)
                {
                    data += "(";
                    bool first = true;
                    foreach (string key in mSubValues.Keys)
                    {
                        if (first) first = false;
                        else data += ",";
                        data += (key + "=" + mSubValues[key]);
                    }
                    data += ")";
                }
                return data;
            }
        }
        public string uCharNo;
        /// <summary>
        /// Taken from the last field of an ANI or ANIMSG descriptor via csAssistFunc.ToInt. It is
        /// set to -1 for "NONE" and otherwise keeps its previous value.
        /// </summary>
        public int cnt;
        public string _org;
        public string Org
        {
            get
            {
                // Reads null as empty. The setter stores the raw value and does not re-parse the
                // fields.
                return null == _org ? string.Empty : _org;
            }
            set
            {
                this._org = value;
            }
        }

        public PlayType playType;
        public string frontImgFilename;
        public string centerImgFilename;
        public string rearImgFilename;
        /// <summary>
        /// The key an Init overload was called with. Copy re-runs Init from it, and the ImgNameData
        /// property parses it for IMG sprites.
        /// </summary>
        public string imgKey;
        public string doubtFailFaceId;
        //basicImgが存在する場合その値を参照
        public Vector2 size;

        /// <summary>
        /// First two '_'-separated parts of filename; for example, "a_b_c" gives "a_b". Empty when
        /// filename is empty or contains no '_'.
        /// </summary>
        public string imgPoseName
        {
            get
            {
                if (string.IsNullOrEmpty(filename)) return string.Empty;
                string[] strs = filename.Split('_');
                if (strs.Length > 1) return strs[0] + "_" + strs[1];
                return string.Empty;
            }
        }

        /// <summary>
        /// 画像名と画像位置からSpriteData生成
        /// </summary>
        /// <param name="imgName"></param>
        /// <param name="imgPos"></param>
        public void Init(string imgName, SpriteType t, string imgPos)
        {
            // Used for BG, BTN and effect types. It asks the matching StrMgr table (Bgs, Btns or
            // Efs) for a descriptor, and that table's callback may override the default size and
            // supply extra values. When the table returns nothing, the raw imgName is parsed as
            // the descriptor instead.
            this.imgKey = imgName;
            // An empty imgName keeps imgPos as given, which the check after the branches then
            // stores as the sprite's only data.
            if (!string.IsNullOrEmpty(imgName) && string.IsNullOrEmpty(imgPos))
            {
                imgPos = "C"; // 例外回避での補充
            }

            string data = string.Empty;
            string shader = string.Empty;
            this.spriteType = t;
            string frontImg = string.Empty;
            string centerImg = string.Empty;
            string uCharNo = string.Empty;
            string btnTitle = string.Empty;
            string btnEvent = string.Empty;
            float titleR = 0f;
            float titleG = 0f;
            float titleB = 0f;

            if (t == SpriteType.BG)
            {
                // Default size, replaced per axis only by a positive width or height from the
                // callback. For example, a reported width 0 and height 1024 give 3072 x 1024.
                Vector2 size = new Vector2(3072.0f, 1536.0f);

                // The delegate captures the local size, so values it writes while getSpriteInfo
                // runs reach InitBGEF below.
                data = C.GM().StrMgr.Bgs.getSpriteInfo(imgName, imgPos, delegate (int w, int h)
                {
                    size.x = w > 0 ? w : size.x;
                    size.y = h > 0 ? h : size.y;
                });

                // The shader is looked up only when the table returned data; the fallback path
                // keeps an empty shader.
                if (string.IsNullOrEmpty(data))
                {
                    data = imgName;
                }
                else
                {
                    shader = C.GM().StrMgr.Bgs.getShader(imgName);
                }

                // frontImg and centerImg are still empty here, so BG and effect sprites built this
                // way end with empty front and rear image filenames.
                InitBGEF(data, t, frontImg, centerImg, size, uCharNo, shader);
            }
            else if (t == SpriteType.BTN)
            {
                // Button size starts at zero, so an axis the callback reports as non-positive
                // stays 0.
                Vector2 size = new Vector2(0, 0);

                // Besides the size, the callback supplies the title, its colour components and the
                // event. If it is never invoked, these stay empty or 0.
                data = C.GM().StrMgr.Btns.getSpriteInfo(imgName, imgPos, delegate (string title, float r, float g, float b, int w, int h, string ev)
                {
                    btnTitle = title;
                    titleR = r;
                    titleG = g;
                    titleB = b;
                    size.x = w > 0 ? w : size.x;
                    size.y = h > 0 ? h : size.y;
                    btnEvent = ev;
                });

                if (string.IsNullOrEmpty(data))
                {
                    data = imgName;
                }

                // InitBTN receives no shader or uCharNo, so those fields keep their previous
                // values.
                InitBTN(data, t, size, btnTitle, titleR, titleG, titleB, btnEvent);

            }
            else
            {
                // EFFECT_BG uses the same default as BG. Every other type reaching this branch,
                // including IMG or NONE, starts from 2450 x 1225 before any callback override.
                Vector2 size = t == SpriteType.EFFECT_BG ? new Vector2(3072.0f, 1536.0f) : new Vector2(2450, 1225);

                data = C.GM().StrMgr.Efs.getSpriteInfo(imgName, imgPos, delegate (int w, int h, string charNo)
                {
                    size.x = w > 0 ? w : size.x;
                    size.y = h > 0 ? h : size.y;
                    // Only a non-empty character number replaces the empty default.
                    if (!string.IsNullOrEmpty(charNo))
                    {
                        uCharNo = charNo;
                    }
                });

                if (string.IsNullOrEmpty(data))
                {
                    data = imgName;
                }
                else
                {
                    shader = C.GM().StrMgr.Efs.getShader(imgName);
                }

                InitBGEF(data, t, frontImg, centerImg, size, uCharNo, shader);
            }

            // data is empty only when imgName was empty, because every branch falls back to
            // imgName. In that case setAni1 parsed nothing, and the position is taken straight
            // from imgPos.
            if (string.IsNullOrEmpty(data) && !string.IsNullOrEmpty(imgPos))
            {
                //データがない場合は座標しか設定されていない
                this.position = imgPos;
            }

        }

        /// <summary>
        /// 画像ファイルの名前から SpriteData生成
        /// </summary>
        /// <param name="imgName"></param>
        /// <param name="imgPos"></param>
        public void Init(string imgName, string imgPos)
        {
            // Used for IMG sprites. It reads the row for imgName from StrMgr.Imgs and builds a
            // descriptor from its columns, in priority order: animation with mouth and count,
            // animation without mouth, single image, then rear image with front or center layers.
            // If no row exists, imgName itself is parsed as the descriptor.
            this.imgKey = imgName;
            if (!string.IsNullOrEmpty(imgName) && string.IsNullOrEmpty(imgPos))
            {
                imgPos = "C"; // 例外回避での補充
            }

            // Every column read below with the indexer must exist in the row, or the indexer
            // throws; only shader is checked with ContainsKey.
            Dictionary<string, string> dataDic = C.GM().StrMgr.Imgs.getDic(imgName);

            string data = string.Empty;
            SpriteType t = SpriteType.IMG;
            string frontImg = string.Empty;
            string centerImg = string.Empty;
            string rearImg = string.Empty;
            string failId = string.Empty;
            string uCharNo = string.Empty;
            string shader = string.Empty;

            if (dataDic != null)
            {
                if (!string.IsNullOrEmpty(dataDic["ani_file"]) && !string.IsNullOrEmpty(dataDic["mouth"])
                    && !string.IsNullOrEmpty(dataDic["cnt"]))
                {
                    //口パク付き背景
                    frontImg = dataDic["front_img"];
                    rearImg = dataDic["rear_img"];

                    string ani_file = dataDic["ani_file"];
                    string eye_aniname = dataDic["eye"];
                    string mouth_aniname = dataDic["mouth"];
                    string cnt = dataDic["cnt"];
                    // For example, ani_file "f", eye "e", mouth "m", position "C" and cnt "2" give
                    // "A:f:e:m:C:2". This has six fields, which setAni1 reads as ANIMSG with
                    // aniname "e" and aninameMouth "m".
                    data = "A:" + ani_file + ":" + eye_aniname + ":" + mouth_aniname + ":" + imgPos + ":" + cnt;
                }
                else if (!string.IsNullOrEmpty(dataDic["ani_file"]) && !string.IsNullOrEmpty(dataDic["animation"]))
                {
                    string ani_file = dataDic["ani_file"];
                    string ani_name = dataDic["animation"];
                    string cnt = dataDic["cnt"];
                    // For example, ani_file "f", animation "walk", position "C" and cnt "2" give
                    // "A:f:walk:C:2". This has five fields, which setAni1 reads as ANI.
                    data = "A:" + ani_file + ":" + ani_name + ":" + imgPos + ":" + cnt;
                }
                else if (!string.IsNullOrEmpty(dataDic["img"]))
                {
                    // The "I" tag makes setAni1 choose ZMG, taking the filename from the img
                    // column and the position from the third field.
                    data = "I:" + dataDic["img"] + ":" + imgPos;
                }
                else if ((!string.IsNullOrEmpty(dataDic["rear_img"]) && !string.IsNullOrEmpty(dataDic["front_img"])) ||
                         (!string.IsNullOrEmpty(dataDic["rear_img"]) && !string.IsNullOrEmpty(dataDic["center_img"])))
                {
                    // Layered image: the rear image is the base file, and the front and center
                    // names are kept apart so GetSpriteData can match on front or rear.
                    data = "I:" + dataDic["rear_img"] + ":" + imgPos;
                    frontImg = dataDic["front_img"];
                    centerImg = dataDic["center_img"];
                    rearImg = dataDic["rear_img"];
                }

                // Copied only when non-empty. The core Init then stores it, because the type here
                // is IMG.
                if (!string.IsNullOrEmpty(dataDic["doubt_fail_face_id"]))
                {
                    failId = dataDic["doubt_fail_face_id"];
                }
                if (!string.IsNullOrEmpty("u_char_no"))
                {
                    uCharNo = dataDic["u_char_no"];
                }
                if (dataDic.ContainsKey("shader"))
                    shader = dataDic["shader"];
            }
            else
            {
                // A name without ':' has one field. On a fresh object, fileType stays NONE,
                // filename stays unset, and setAni1 logs an error in its last branch.
                data = imgName;
            }


            // Size is passed as zero, so IMG sprites built here take no size from the table.
            InitIMG(data, t, frontImg, centerImg, rearImg, Vector2.zero, failId, uCharNo, shader);

            if (string.IsNullOrEmpty(data) && !string.IsNullOrEmpty(imgPos))
            {
                //データがない場合は座標しか設定されていない
                this.position = imgPos;
            }
        }

        /// <summary>
        /// Shared core of every initialiser. It parses the descriptor with setAni1, then overwrites
        /// the layer filenames and size unconditionally, so passing empty strings clears earlier
        /// values.
        /// </summary>
        public void Init(string data,
                         SpriteType t,
                         string frontImg,
                         string centerImg,
                         string rearImg,
                         Vector2 size,
                         string failFaceId)
        {
            // Only IMG sprites record the fail face id; other types keep whatever doubtFailFaceId
            // they had.
            if (t == SpriteType.IMG)
            {
                this.doubtFailFaceId = failFaceId;
            }
            this.setAni1(data, t);
            this.frontImgFilename = frontImg;
            this.centerImgFilename = centerImg;
            this.rearImgFilename = rearImg;
            this.size = size;
        }

        public void InitIMG(string data,
                            SpriteType t,
                            string frontImg,
                            string centerImg,
                            string rearImg,
                            Vector2 size,
                            string failFaceId,
                            string uCharNo,
                            string shader)
        {
            this.Init(data, t, frontImg, centerImg, rearImg, size, failFaceId);
            this.uCharNo = uCharNo;
            this.shader = shader;
        }

        /// <summary>
        /// The fourth argument becomes rearImgFilename, and the center image is always cleared.
        /// </summary>
        public void InitBGEF(string data,
                             SpriteType t,
                             string frontImg,
                             string rearImg,
                             Vector2 size,
                             string uCharNo,
                             string shader)
        {
            this.Init(data, t, frontImg, string.Empty, rearImg, size, null);
            this.uCharNo = uCharNo;
            this.shader = shader;
        }

        /// <summary>
        /// Clears all three layer filenames, then stores the button title, colour components and
        /// event.
        /// </summary>
        public void InitBTN(string data,
                             SpriteType t,
                             Vector2 size,
                             string title,
                             float r,
                             float g,
                             float b,
                             string ev)
        {
            this.Init(data, t, string.Empty, string.Empty, string.Empty, size, null);
            this.btnTitle = title;
            this.btnEvent = ev;
            this.btnTitleR = r;
            this.btnTitleG = g;
            this.btnTitleB = b;
        }

        /// <summary>
        /// Descriptors are colon-separated with a leading tag: "I:file:pos" (ZMG),
        /// "x:file:ani:pos:cnt" (ANI), "x:file:ani:mouth:pos:cnt" (ANIMSG), and for buttons any
        /// non-"I" tag as "x:file:sprite:pos" (ATLAS). Too few fields logs an error. When
        /// C.IsShowStoryDataManagerDebugLog is set and dataManager is non-null, the failure is also
        /// added to listFailLoadList.
        /// </summary>
        private void setAni1(string data, SpriteType t)
        {
            // _org must be set before isNone is called, because isNone reads it.
            this._org = data;
            this.spriteType = t;
            if (null == _org) { this._org = string.Empty; }

            // Empty data stops here, so only _org and spriteType change and every other field
            // keeps its earlier value.
            if (!string.IsNullOrEmpty(data))
            {
                // The exact text "NONE" clears position, aniname and filename and sets cnt to -1;
                // fileType is left unchanged.
                if (this.isNone())
                {
                    this.position = this.aniname = this.filename = string.Empty;
                    this.cnt = -1;
                }
                else
                {
                    string[] str = data.Split(':');

                    if (this.spriteType == SpriteType.BTN)
                    {
                        if (str[0].Equals("I"))
                        {
                            this.fileType = FileType.ZMG;
                        }
                        else
                        {
                            this.fileType = FileType.ATLAS;
                        }
                    }
                    else
                    {
                        // For non-buttons, a non-"I" descriptor with neither five nor six fields
                        // leaves fileType unchanged. The parsing below then follows the earlier
                        // type, which is NONE on a fresh object.
                        if (str[0].Equals("I"))
                        {
                            this.fileType = FileType.ZMG;
                        }
                        else if (str.Length == 5)
                        {
                            this.fileType = FileType.ANI;
                        }
                        else if (str.Length == 6)
                        {
                            this.fileType = FileType.ANIMSG;
                        }
                    }


                    // filename comes from the second field for every file type.
                    if (1 < str.Length) { this.filename = str[1]; }

                    if (this.fileType == FileType.ANI)
                    {
                        if (str.Length < 5)
                        {
                            Debug.LogError("data is = " + data);
                            if (C.IsShowStoryDataManagerDebugLog && dataManager != null)
                            {
                                dataManager.listFailLoadList.Add("ani : " + data + ", type : " + t);
                            }
                        }
                        else
                        {
                            this.aniname = str[2];
                            this.position = str[3];
                            // Assigned through the property, so any parenthesised sub values in
                            // the position field are split out here too.
                            this.cnt = csAssistFunc.ToInt(str[4]);
                        }
                    }
                    else if (this.fileType == FileType.ANIMSG)
                    {
                        if (str.Length < 6)
                        {
                            Debug.LogError("data is = " + data);
                            if (C.IsShowStoryDataManagerDebugLog && dataManager != null)
                            {
                                dataManager.listFailLoadList.Add("ani : " + data + ", type : " + t);
                            }
                        }
                        else
                        {
                            this.aniname = str[2];
                            this.aninameMouth = str[3];
                            this.position = str[4];
                            this.cnt = csAssistFunc.ToInt(str[5]);
                        }

                    }
                    else if (this.fileType == FileType.ATLAS)
                    {
                        if (str.Length < 4)
                        {
                            Debug.LogError("data is = " + data);
                            if (C.IsShowStoryDataManagerDebugLog && dataManager != null)
                            {
                                dataManager.listFailLoadList.Add("atlas : " + data + ", type : " + t);
                            }
                        }
                        else
                        {
                            this.spriteName = str[2];
                            this.position = str[3];
                        }
                    }
                    else
                    {
                        // ZMG and any unrecognised type read only the position, from the third
                        // field.
                        if (str.Length < 3)
                        {
                            Debug.LogError("data is = " + data + ", type = " + t);
                            if (C.IsShowStoryDataManagerDebugLog && dataManager != null)
                            {
                                dataManager.listFailLoadList.Add("ani : " + data + ", type : " + t);
                            }
                        }
                        else
                        {
                            this.position = str[2];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Folder prefix chosen by sprite type. NONE gives an empty prefix, so Path is then just
        /// the filename.
        /// </summary>
        public string Directory
        {
            get
            {
                if (this.spriteType == SpriteType.BG) return "BG/";
                if (this.spriteType == SpriteType.IMG) return "CHAR/";
                if (this.spriteType == SpriteType.EFFECT_BG || this.spriteType == SpriteType.EFFECT_F || this.spriteType == SpriteType.EFFECT_CG) return "EF/";
                if (this.spriteType == SpriteType.BTN) return "BTN/";

                return string.Empty;
            }
        }

        public string Path
        {
            get
            {
                return this.Directory + this.filename;
            }
        }

        public string Fullname
        {
            get
            {
                return (string.IsNullOrEmpty(this.aniname)) ? string.Empty : this.filename + this.aniname;
            }
        }

        public string FullnameMouse
        {
            get
            {
                return (string.IsNullOrEmpty(this.aninameMouth)) ? string.Empty : this.filename + this.aninameMouth;
            }
        }

        public string FullnameAtlas
        {
            get
            {
                return this.filename + this.spriteName;
            }
        }

        /// <summary>
        /// Matches only the exact descriptor "NONE", which setAni1 treats as a cleared slot.
        /// </summary>
        public bool isNone()
        {
            return this._org.Equals("NONE");
        }

        /// <summary>
        /// Empty means no descriptor was given; Copy returns null for such sprites.
        /// </summary>
        public bool IsNullOrEmpty()
        {
            return string.IsNullOrEmpty(this._org);
        }

        /// <summary>
        /// Two sprites are equal when their raw descriptors match, regardless of later position or
        /// filename changes. This is an overload taking SpriteData, not an override of
        /// object.Equals.
        /// </summary>
        public bool Equals(SpriteData data)
        {
            return this._org.Equals(data._org);
        }

        /// <summary>
        /// Builds a new parser from imgKey on every read, and only for IMG sprites with a key.
        /// Changes to the returned object are not stored back.
        /// </summary>
        public ImgNameData ImgNameData
        {
            get
            {
                if (!string.IsNullOrEmpty(this.imgKey) && spriteType == SpriteType.IMG)
                {
                    ImgNameData imgNameData = new ImgNameData();
                    imgNameData.SetImgNameData(this.imgKey);
                    return imgNameData;
                }
                return null;
            }
        }

        /// <summary>
        /// Re-runs the matching Init with the source's key and base position, which repeats the
        /// StrMgr lookups. It then restores the sub values, layer filenames, uCharNo and shader.
        /// Button fields, cnt and doubtFailFaceId come only from the re-run Init. It returns null
        /// for a null source or one without a descriptor.
        /// </summary>
        public static SpriteData Copy(SpriteData org)
        {
            if (null == org || org.IsNullOrEmpty()) { return null; }
            SpriteData result = new SpriteData();

            if (org.spriteType == SpriteData.SpriteType.IMG)
            {
                // mPosition holds no parenthesised part, so Init sees only the base position.
                result.Init(org.imgKey, org.mPosition);
            }
            else
            {
                result.Init(org.imgKey, org.spriteType, org.mPosition);
            }

            // The position getter returns mPosition, so this only re-parses the base; the source's
            // sub values are restored from the dictionary copy below.
            result.position = org.position;

            if (org.SubValues != null)
            {
                // A new dictionary, so later changes to one sprite's sub values do not affect the
                // other.
                result.mSubValues = new Dictionary<string, string>(org.SubValues);
            }

            result.rearImgFilename = org.rearImgFilename;
            result.centerImgFilename = org.centerImgFilename;
            result.frontImgFilename = org.frontImgFilename;
            result.uCharNo = org.uCharNo;
            result.shader = org.shader;

            return result;
        }
    }

    /// <summary>
    /// Parsed from "tag:position:hexColour:intensity" with an optional fifth animation field. Tag
    /// "B" gives BGOnly, "F" gives All, and any other tag gives None with an error log.
    /// </summary>
    public class LightData
    {
        public enum Type
        {
            None,
            All,
            BGOnly
        }

        public Type type;

        /// <summary> 
        /// l:position
        /// </summary>
        public string position;
        public float intensity;
        public string animation;
        public string org;

        /// <summary>
        /// Stays opaque white unless a string with at least four fields is parsed.
        /// </summary>
        public Color color = new Color(1, 1, 1, 1);

        /// <summary>
        /// Fewer than four fields only logs an error and leaves type, position, colour, intensity
        /// and animation as they were. For example, "F:C:FF8800FF:0.5" gives type All, position
        /// "C", intensity 0.5 and an empty animation.
        /// </summary>
        public void Init(string data)
        {
            this.org = data;

            if (isNone())
            {
                this.type = Type.None;
            }
            else
            {
                string[] str = org.Split(':');
                if (str.Length < 4)
                {
                    Debug.LogError("LIGHT DATA ERROR");
                }
                else
                {
                    switch (str[0])
                    {
                        case "B":
                        this.type = Type.BGOnly;
                        break;

                        case "F":
                        this.type = Type.All;
                        break;

                        default:
                        this.type = Type.None;
                        Debug.LogError("LIGHT DATA ERROR none type");
                        break;
                    }

                    this.position = str[1];
                    // The colour field is read as hex without a prefix and passed to
                    // NGUIMath.HexToColor. A non-hex colour makes uint.Parse throw, and
                    // float.Parse reads the intensity using the current culture.
                    this.color = NGUIMath.HexToColor(uint.Parse(str[2], System.Globalization.NumberStyles.HexNumber));
                    this.intensity = float.Parse(str[3]);
                    this.animation = str.Length > 4 ? str[4] : string.Empty;
                }
            }
        }

        private static Dictionary<string, int> uf;

        public bool isNone()
        {
            return string.IsNullOrEmpty(this.org);
        }
    }
}
