/*
 * Reads character-profile rows from _dualDic and turns them into csCharProfileInfo objects.
 * getProfile builds a short form from four columns, while getThiefProfile reads the full set of
 * columns and replaces "@n" with newlines. ProfileList builds the full profile of every row once,
 * sorts the result by the sort column and caches it. getThiefLatestProfile and
 * getThiefProfileAtIndex both read that cached list. The cache is never cleared, so replacing the
 * table through Dic after the first ProfileList access leaves the list holding the old rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class csTCharProfileParser : csXmlParserBase
{
    public const string kKEY_IDX            = "idx";

    public const string kKEY_CHARNO            = "char_no";

    public const string kKEY_UNLOCK_STAGE_ID   = "unlock_stage_id";

    public const string kKEY_THUMBNAIL         = "thumbnail";
    public const string kKEY_IMAGE             = "image";
    public const string kKEY_IMAGE_NAME        = "image_name";
    public const string kKEY_IMAGE_BACKGROUND  = "image_background";
    public const string kKEY_NAME              = "name";
    public const string kKEY_NAME_LAST         = "name_last";
    public const string kKEY_NAME_FIRST        = "name_first";
    public const string kKEY_FURIGANA          = "furigana";
    public const string kKEY_FURIGANA_LAST     = "furigana_last";
    public const string kKEY_FURIGANA_FIRST    = "furigana_first";
    public const string kKEY_LISTNAME          = "listname";
    public const string kKEY_CODENAME          = "codename";
    public const string kKEY_CONSTELLATIONS    = "constellations";
    public const string kKEY_BLOOD_TYPE        = "blood_type";
    public const string kKEY_SKILL             = "skill";
    public const string kKEY_PROFILE           = "profile";
    public const string kKEY_SORT              = "sort";

    /// <summary>
    /// Cache behind ProfileList; it stays null until the first access.
    /// </summary>
    private List<csCharProfileInfo> _list;

    public List<csCharProfileInfo> ProfileList
    {
        get
        {
            if (_list == null)
            {
                _list = new List<csCharProfileInfo>();

                foreach (string key in _dualDic.Keys)
                {
                    csCharProfileInfo info = getThiefProfile(key);
                    _list.Add(info);
                }

                // Sorts in ascending order of Sort, compared by subtraction. Profiles with equal
                // Sort values have no guaranteed relative order, because List.Sort is not stable.
                _list.Sort((x, y) => x.Sort - y.Sort);
            }

            return _list;
        }
    }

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

    protected override bool isDual()
    {
        return true;
    }

    protected override string getXmlFileName()
    {
        return "XML/t_char_profile";
    }

    public Dictionary<string, string> getDic(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return null;
        }

        if (_dualDic.ContainsKey(key))
        {
            return _dualDic[key];
        }

        return null;
    }

    /// <summary>
    /// Returns the row's name column, or null for an empty or unknown key. A row without the name
    /// column throws KeyNotFoundException.
    /// </summary>
    public string getName(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return null;
        }

        if (_dualDic.ContainsKey(key))
        {
            return _dualDic[key][kKEY_NAME];
        }

        return null;
    }

    public csCharProfileInfo getProfile(string key)
    {
        csCharProfileInfo info = null;
        Dictionary<string, string> dic = getDic(key);

        if (dic != null)
        {
            int charNo = csAssistFunc.ToInt(dic[kKEY_CHARNO]);
            string thumbnail = dic[kKEY_THUMBNAIL];
            string name = dic[kKEY_NAME];
            string profile = dic[kKEY_PROFILE];

            info = new csCharProfileInfo(charNo, thumbnail, name, profile);
        }

        return info;
    }

    public csCharProfileInfo getThiefProfile(string key)
    {
        csCharProfileInfo info = null;
        Dictionary<string, string> dic = getDic(key);

        if (dic != null)
        {
            int charNo = csAssistFunc.ToInt(dic[kKEY_CHARNO]);
            string unlockStageId = dic[kKEY_UNLOCK_STAGE_ID].Replace("@n", "\n");
            string thumbnail = dic[kKEY_THUMBNAIL].Replace("@n", "\n");
            string image = dic[kKEY_IMAGE].Replace("@n", "\n");
            string imageName = dic[kKEY_IMAGE_NAME].Replace("@n", "\n");
            string imageBg = dic[kKEY_IMAGE_BACKGROUND].Replace("@n", "\n");
            string name_last = dic[kKEY_NAME_LAST].Replace("@n", "\n");
            string name_first = dic[kKEY_NAME_FIRST].Replace("@n", "\n");
            string furigana_last = dic[kKEY_FURIGANA_LAST].Replace("@n", "\n");
            string furigana_first = dic[kKEY_FURIGANA_FIRST].Replace("@n", "\n");
            string listname = dic[kKEY_LISTNAME].Replace("@n", "\n");
            string codename = dic[kKEY_CODENAME].Replace("@n", "\n");
            string constellations = dic[kKEY_CONSTELLATIONS].Replace("@n", "\n");
            string bloodType = dic[kKEY_BLOOD_TYPE].Replace("@n", "\n");
            string skill = dic[kKEY_SKILL].Replace("@n", "\n");
            string profile = dic[kKEY_PROFILE].Replace("@n", "\n");
            int sort = csAssistFunc.ToInt(dic[kKEY_SORT].Replace("@n", "\n"));

            info = new csCharProfileInfo(charNo, unlockStageId, thumbnail, image, imageName, imageBg, name_last, name_first, furigana_last, furigana_first,
                listname, codename, constellations, bloodType, skill, profile, sort);
        }

        return info;
    }

    /// <summary>
    /// Picks, among all profiles of one character, the one for the latest cleared unlock stage.
    /// Profiles with an empty unlock stage sort first, and the rest are ordered by string
    /// comparison of their stage ids. The walk keeps the last profile whose stage appears in
    /// clearStageList and stops at the first one that does not. Example: stages "", "S010" and
    /// "S020" with only "S010" cleared return the "S010" profile. Returns null when the character
    /// has no profiles.
    /// </summary>
    public csCharProfileInfo getThiefLatestProfile(int charNo, List<string> clearStageList)
    {
        List<csCharProfileInfo> chapList = this.ProfileList.FindAll(x => x.CharNo == charNo);

        // StageIdの若いキャラ設定順にソート
        chapList.Sort((x, y) =>
        {
            // 未解放のキャラ用
            if (string.IsNullOrEmpty(x.UnlockStageId))
            { return -1; }
            
            if (string.IsNullOrEmpty(y.UnlockStageId))
            { return 1; }

            return string.Compare(x.UnlockStageId, y.UnlockStageId);
        });

        csCharProfileInfo retInfo = null;

        if (0 < chapList.Count)
        {
            // すべてが未解放時の表示用に1番目を初期値とする
            retInfo = chapList[0];

            foreach (csCharProfileInfo charProfile in chapList)
            {
                // 未解放キャラ
                if (!string.IsNullOrEmpty(charProfile.UnlockStageId))
                {
                    // 解放状態を確認
                    var foundStageId = clearStageList.Find(x => string.Equals(x, charProfile.UnlockStageId));

                    // 未解放ならnullなので、これ以上解放は無い
                    if (foundStageId == null)
                    { break; }
                }

                retInfo = charProfile;
            }
        }

        return retInfo;
    }

    /// <summary>
    /// Indexes the sorted ProfileList by position, so the argument is a position in that order
    /// rather than a value of the sort column. Returns null when the argument is at or past the
    /// end.
    /// </summary>
    public csCharProfileInfo getThiefProfileAtIndex(int sort)
    {
        if (sort < this.ProfileList.Count)
        {
            return this.ProfileList[sort];
        }

        return null;
    }
}
