/*
 * Shows the login bonus details from the shared login bonus info: the text, the day count, a
 * completion object and a thumbnail. showPopup creates the popup under the MainRoot-tagged object
 * at z -300 and stores a key. Closing through OnBack raises evLoginBonusComplete first.
 */
using UnityEngine;

public class csLoginBonusPopup : csPopupComponentBase
{
    [SerializeField] UILabel _labelTitle;
    [SerializeField] UILabel _labelDays;
    [SerializeField] UILabel _labelContent;
    [SerializeField] UITexture _textureThumbnail;
    [SerializeField] GameObject _kiraObject;

    string _key = string.Empty;

    public delegate void LoginBonusComplete();
    public event LoginBonusComplete evLoginBonusComplete;

    public static csLoginBonusPopup showPopup(string key)
    {
        GameObject item = getPopup();

        if (item != null)
        {
            csLoginBonusPopup obj = item.GetComponent<csLoginBonusPopup>();
            obj.Init(key);
        }
        return item.GetComponent<csLoginBonusPopup>();
    }
    
    //! 글로벌 popup 가져오기.
    static GameObject getPopup()
    {
        GameObject obj = GameObject.FindWithTag("MainRoot");

        string path = "Project/Thief/Prefabs/Common/LoginBonusPopup";

        return createInstance(obj, path, -300);
    }

    void OnDestroy()
    {
        evLoginBonusComplete = null;
    }

    protected override void Start()
    {
        base.Start();

        string content = GM.GameInfo.LoginbonusInfo.Content;
        // The content text is a template. Its @cnt1, @cnt2 and @left placeholders are filled with
        // ItemsCountBefore, ItemsCount and DayLeftCount.
        content = content.Replace("@cnt1", GM.GameInfo.LoginbonusInfo.ItemsCountBefore.ToString());
        content = content.Replace("@cnt2", GM.GameInfo.LoginbonusInfo.ItemsCount.ToString());
        content = content.Replace("@left", GM.GameInfo.LoginbonusInfo.DayLeftCount.ToString());

        _labelContent.text = content;
        _labelDays.text = GM.GameInfo.LoginbonusInfo.DaysCount.ToString();
        // _kiraObject is active only when IsComplete is true.
        _kiraObject.SetActive(GM.GameInfo.LoginbonusInfo.IsComplete);

        //! thumbnail load
        Texture2D tex = ResourcesLoadFromLocal.loadTexFromDocZmgFile("LOGINBONUS/" + GM.GameInfo.LoginbonusInfo.Thumbnail);
        // The thumbnail is read by file name from the LOGINBONUS folder and assigned as returned.
        _textureThumbnail.mainTexture = tex;
    }

    public override void OnBack()
    {
        // Listeners run before the close animation begins.
        if (evLoginBonusComplete != null)
            evLoginBonusComplete();

        base.OnBack();
    }

    public void Init(string key)
    {
        _key = key;
    }
};
