/*
 * End-of-doubt result screen. show loads the prefab under the main root, places its panel above
 * the foreground popup depth, and stores the callback and IDs; Start then posts the IDs to the
 * server. A perfect result shows the content with the coin bonus and plays the result clip; any
 * other result finishes at once. Finishing calls the callback and destroys the screen.
 */
using UnityEngine;

using System;

using ICSharpCode.SharpZipLib.Zip;
public class csSelectThiefDoubtResult: MonoBehaviour
{
    public delegate void FinishedResultAnimation();
    public FinishedResultAnimation _evFinishedAnimation;

    [SerializeField] private Animation _anim;
    [SerializeField] private UILabel[] _labelAddCoins;
    [SerializeField] private ParticleSystem _particle;
    [SerializeField] private GameObject _objSpritePlus;

    private string _sceMasterId;
    private string _actionId;

    private bool _isPerfect;

    [SerializeField] private GameObject _objContent;

    /// <summary>
    /// Start runs later than this method, so the IDs set here are the ones sendEndDoubt sends.
    /// </summary>
    public static void show(string sceMasterId, string actionId, FinishedResultAnimation ev)
    {
        // 프리팹 리소스
        csSelectThiefDoubtResult res
            = csAssistFunc.LoadTargetProjectPrefab<csSelectThiefDoubtResult>(C.MAINROOT(), "Story", "SelectThiefDoubtResult");

        UIPanel panel = res.GetComponent<UIPanel>();
        // One above the foreground popup depth, so the screen draws over open popups.
        panel.depth = csPopup.getForegroundDepth() + 1;

        res._evFinishedAnimation = ev;
        res._sceMasterId = sceMasterId;
        res._actionId = actionId;
    }

    void Start()
    {
        sendEndDoubt();
    }

    private void playResultAnimation()
    {
        string name;
        if (_isPerfect)
        {
            name = "DoubtSelectResult";
        }
        else
        {
            name = "DoubtSelectResult";
        }
        _anim.clip = _anim.GetClip(name);
        _anim.Play();
    }

    public void evAniFinishAnimation()
    {
        OnNext();
    }

    public void evAniPlayParticle()
    {
        _particle.Play();
    }

    /// <summary>
    /// Calls the callback first, then destroys this screen; the callback csSelectObj passes in
    /// moves the story on.
    /// </summary>
    public void OnNext()
    {
        if(_evFinishedAnimation != null)
        {
            _evFinishedAnimation();
        }
        DestroyObject(this.gameObject);
    }

    private void sendEndDoubt()
    {
        // Two key/value pairs: the scene master ID and the action ID.
        string[] vs = new string[4]
        {
            "sce_master_id",_sceMasterId,
            "actionId",_actionId,
        };
        C.GM().NetMgr.SendPacket(vs, csNetManager.Url_Type.DoubtEndAll, gameObject, receiveData);
    }

    bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        if (jsonStr == null || jsonStr.Equals(string.Empty))
        {
            return false;
        }

        JSONObject res = new JSONObject(jsonStr);
        if (jsoUtil.jsoResultCheck(res))
        {
            switch (type)
            {
                case csNetManager.Url_Type.DoubtEndAll:

                    csGameManager.parsingCoin(res);
                    int addCoin = jsoUtil.jsoIntRead(res, "res_data", "add_free_coin");

                    string doubtResult = jsoUtil.jsoStringRead(res, "res_data", "doubt_result");

                    // Only the exact string "perfect" counts; any other value skips the animation.
                    _isPerfect = doubtResult.Equals("perfect");

                    if (_isPerfect)
                    {
                        _objContent.SetActive(true);

                        // A zero or negative bonus blanks every label and hides the plus sign.
                        if (addCoin <= 0)
                        {
                            foreach (UILabel label in _labelAddCoins)
                            {
                                label.text = string.Empty;
                            }

                            _objSpritePlus.SetActive(false);
                        }
                        else
                        {
                            foreach (UILabel label in _labelAddCoins)
                            {
                                label.text = addCoin.ToString();
                            }
                        }
                        playResultAnimation();
                    }
                    else
                    {

                        // Non-perfect results finish right away, running the callback and
                        // destroying the screen.
                        OnNext();

                        // 다음 시나리오로 넘기기
                    }
                    break;
            }
        }

        return true;
    }
}
