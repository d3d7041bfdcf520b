/*
 * Shows one character's profile as a popup and lets the user set or clear it as their favorite
 * character. createInstanceFromPrefab loads the prefab, stores the profile and lifts its panel
 * above the foreground; Start fills the name, furigana, codename and profile labels and the three
 * images from it. The favorite button sends a toggle request, and the response updates both the
 * stored favorite and the star.
 */
using System;
using UnityEngine;

public class csInformationPersonDetail : MonoBehaviour
{
    /// <summary>
    /// Assigned by createInstanceFromPrefab before Start reads it.
    /// </summary>
    private csCharProfileInfo _charProfileInfo;

    [SerializeField] private UILabel _labelNameLast;
    [SerializeField] private UILabel _labelNameFirst;
    [SerializeField] private UILabel _labelFuriganaLast;
    [SerializeField] private UILabel _labelFuriganaFirst;
    [SerializeField] private UILabel _labelCodename;
    [SerializeField] private UILabel _labelProfile;
    [SerializeField] private UITexture _textureImage;
    [SerializeField] private UITexture _textureImageBackground;
    [SerializeField] private UITexture _textureImageName;
    [SerializeField] private GameObject _objFavoriteSpriteOn;

    public csCharProfileInfo CharProfileInfo
    {
        get { return _charProfileInfo; }
    }

    public static csInformationPersonDetail createInstanceFromPrefab(csCharProfileInfo info)
    {
        // The profile is assigned right after loading; Unity runs Start later, so Start already
        // sees it.
        csInformationPersonDetail comp = csAssistFunc.LoadTargetProjectPrefab<csInformationPersonDetail>(C.MAINROOT(), "Information", "InformationPersonDetail");
        comp._charProfileInfo = info;

        UIPanel panel = comp.gameObject.GetComponent<UIPanel>();
        // Depth is raised above the foreground only when the root object has a UIPanel.
        if (panel != null)
        {
            int depth = csAssistFunc.getForegroundDepth();
            panel.depth = ++depth;
        }

        return comp;
    }

    private void Start()
    {
        _labelNameLast.text = _charProfileInfo.NameLast;
        _labelNameFirst.text = _charProfileInfo.NameFirst;

        _labelFuriganaLast.text = _charProfileInfo.FuriganaLast;
        _labelFuriganaFirst.text = _charProfileInfo.FuriganaFirst;

        _labelCodename.text = _charProfileInfo.Codename;
        _labelProfile.text = _charProfileInfo.Profile;

        // Sized to their text first because these widths set the positions below: a last name at x
        // 0 and 100 wide puts the first name at 120 and the last name's furigana at 50.
        _labelNameLast.MakePixelPerfect();
        _labelNameFirst.MakePixelPerfect();
        _labelFuriganaLast.MakePixelPerfect();
        _labelFuriganaFirst.MakePixelPerfect();

        //姓の右に名が来るように移動
        csAssistFunc.LocalTransformSetX(_labelNameFirst.transform, _labelNameLast.gameObject.transform.localPosition.x + _labelNameLast.width + 20);

        //姓のフリガナが姓の中心に来るようにずらす
        csAssistFunc.LocalTransformSetX(_labelFuriganaLast.transform, _labelNameLast.transform.localPosition.x + (_labelNameLast.width * 0.5f));
        //名のフリガナが名の中心に来るようにずらす
        csAssistFunc.LocalTransformSetX(_labelFuriganaFirst.transform, _labelNameFirst.transform.localPosition.x + (_labelNameFirst.width * 0.5f));

        // Images are read from the THUMB folder by the file names the profile holds.
        _textureImage.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _charProfileInfo.Image);
        _textureImage.MakePixelPerfect();

        _textureImageBackground.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _charProfileInfo.ImageBackground);
        _textureImageBackground.MakePixelPerfect();

        _textureImageName.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _charProfileInfo.ImageName);
        _textureImageName.MakePixelPerfect();

        int currCharNo = C.GM().GameInfo.StatusInfo.FavoCharNo;
        // The star shows only when this character is the stored favorite.
        _objFavoriteSpriteOn.SetActive(_charProfileInfo.CharNo == currCharNo);
    }

    public void OnClose()
    {
        // Destroys at once, with no fade.
        GameObject.Destroy(gameObject);
    }

    public void OnFavorite()
    {
        int favoCharNo = _charProfileInfo.CharNo;
        // Toggle: pressing on the current favorite sends 0 to clear it; otherwise this character's
        // number is sent.
        if (C.GM().GameInfo.StatusInfo.FavoCharNo == favoCharNo)
            favoCharNo = 0;

        sendNoticeList(favoCharNo);
    }

    private void sendNoticeList(int favoCharNo)
    {
        string[] trans = new string[]{
            "favo_char_no" , favoCharNo.ToString()
        };

        C.GM().NetMgr.SendPacket(trans, csNetManager.Url_Type.MyRegistFavoCharNo, gameObject, receiveData);
    }

    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {  
        // Only a null or empty body returns false.
        if ((jsonStr != null) && (!jsonStr.Equals(string.Empty)))
        {
            JSONObject jso = new JSONObject(jsonStr);
            if (jsoUtil.jsoResultCheck(jso))
            {
                switch (type)
                {
                    case csNetManager.Url_Type.MyRegistFavoCharNo:
                        // Uses the number the server returns, not the one sent, for both the
                        // stored favorite and the star.
                        int favoCharNo = jsoUtil.jsoIntRead(jso, "res_data", "favo_char_no");
                        C.GM().GameInfo.StatusInfo.FavoCharNo = favoCharNo;
                        _objFavoriteSpriteOn.SetActive(_charProfileInfo.CharNo == favoCharNo);
                        break;
                }
            }
        }
        else
        {
            return false;
        }

        return true;
    }
}
