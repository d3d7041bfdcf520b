/*
 * Two-answer doubt question. setData fills the question, the labels and the two answers that match
 * the action ID, then plays the show clip with the buttons disabled; finishedShowAnimation enables
 * them and checks for a tutorial. A pick disables the buttons and sends the chosen master ID to
 * the server. A good reply updates coins, stores the bonus and plays the correct or incorrect
 * clip. finishedHideAnimation then spawns a result effect, waits (including for a tutorial after a
 * correct answer) and raises evSelectedItem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class csSelectThiefDoubt : MonoBehaviour
{
    public delegate void SelectedItem(SelectData data);
    public event SelectedItem evSelectedItem;

    [SerializeField] private Animation _showAnimation;
    [SerializeField] private UILabel[] _labelSelects;
    [SerializeField] private UILabel _labelQuestion;

    /// <summary>
    /// The first two matching answers, in list order; OnSelect01 and OnSelect02 choose between
    /// them.
    /// </summary>
    private SelectData _answer01Data;
    private SelectData _answer02Data;

    private SelectData _selectedData;

    private bool _isAnimationNow;
    private string _animationActionId;
    /// <summary>
    /// Free-coin bonus from the server reply, passed to the result effect.
    /// </summary>
    private int _addCoin = 0;

    [SerializeField] private GameObject _prefabEffect;
    /// <summary>
    /// Answer button colliders, disabled while clips run or a reply is pending so the buttons can't
    /// be pressed.
    /// </summary>
    [SerializeField] private BoxCollider[] _boxBtns;
    public void setData(string question, List<SelectData> answerList, string actionId)
    {
        _labelQuestion.text = question;

        _animationActionId = actionId;

        // 액션 ID가 같은 스크립트 2개 넣어 주기.

        for(int i = 0, j = 0; i < answerList.Count; ++i)
        {
            // j counts matches and picks the label to fill; only matches 0 and 1 are stored as
            // answer data.
            SelectData data = answerList[i];
            if (data.localId.Equals(actionId))
            {
                _labelSelects[j].text = data.text;

                if (j == 0)
                {
                    _answer01Data = data;
                }
                else if (j == 1)
                {
                    _answer02Data = data;
                }
                j++;
            }



        }

        _showAnimation.clip = _showAnimation.GetClip("DoubtSelectShow");
        _showAnimation.Play();
        // Stays true until finishedShowAnimation, so presses during the show clip are ignored.
        _isAnimationNow = true;
        if (_boxBtns != null)
        {
            for (int i = 0; i < _boxBtns.Length; i++)
            {
                _boxBtns[i].enabled = false;
            }
        }
    }

    public void finishedShowAnimation()
    {
        _isAnimationNow = false;
        if (_boxBtns != null)
        {
            for (int i = 0; i < _boxBtns.Length; i++)
            {
                _boxBtns[i].enabled = true;
            }
        }

        csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.SelectDoubts, _animationActionId);
    }

    public void finishedHideAnimation()
    {
        // Works on _selectedData, which OnSelect01 or OnSelect02 set.
        StartCoroutine(delayEffect(_selectedData));
    }

    /// <summary>
    /// Timeline: the effect spawns at once and plays after 0.2 s. 0.8 s later, a correct answer may
    /// wait 1.2 s more if a tutorial is prepared, then wait until the tutorial callback clears
    /// waitForTutorial. After one more frame the event fires and input unlocks.
    /// </summary>
    private IEnumerator delayEffect(SelectData data)
    {
        GameObject obj = GameObject.Instantiate(_prefabEffect) as GameObject;
        csSelectThiefDoubtSemiResult effect = obj.GetComponent<csSelectThiefDoubtSemiResult>();
        // Parented under the main root, with its scale reset to 1.
        effect.transform.parent = C.MAINROOT().transform;
        effect.transform.localScale = new Vector3(1, 1, 1);

        yield return new WaitForSeconds(0.2f);
        effect.playEffect(_selectedData.isCorrect , _addCoin);

        yield return new WaitForSeconds(0.8f);
        bool waitForTutorial = false;
        if (_selectedData.isCorrect)
        {
            // 튜토리얼 처리
            if(csTutorialManager.PrepareCheckTutorial(csTutorialMasterInfo.StartType.SelectTrueDoubts, _animationActionId))
            {
                yield return new WaitForSeconds(1.2f);
            }
            // A true return means a tutorial has started; the loop below waits until its callback
            // clears the flag.
            if (csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.SelectTrueDoubts, _animationActionId,
                (csTutorialMasterInfo tutorialInfo) => {
                    waitForTutorial = false;
                }))
            {
                waitForTutorial = true;
            }
        }

        while(waitForTutorial)
        {
            yield return null;
        }

        yield return null;

        if (evSelectedItem != null)
        {
            evSelectedItem(data);
        }

        _isAnimationNow = false;

    }

    /// <summary>
    /// Locks input and sends the first answer; the result clip plays only after receiveData handles
    /// the reply.
    /// </summary>
    public void OnSelect01()
    {
        if (_isAnimationNow)
        {
            return;
        }

        _isAnimationNow = true;
        if (_boxBtns != null)
        {
            for (int i = 0; i < _boxBtns.Length; i++)
            {
                _boxBtns[i].enabled = false;
            }
        }
        _selectedData = _answer01Data;


        // 선택지 선택여부 보내기 완료시 정답 보내기
        sendEndDoubt(_selectedData.masterId);
    }

    /// <summary>
    /// Same as OnSelect01, for the second answer.
    /// </summary>
    public void OnSelect02()
    {

        if (_isAnimationNow)
        {
            return;
        }

        _isAnimationNow = true;
        if (_boxBtns != null)
        {
            for (int i = 0; i < _boxBtns.Length; i++)
            {
                _boxBtns[i].enabled = false;
            }
        }

        _selectedData = _answer02Data;

        sendEndDoubt(_selectedData.masterId);
    }

    private IEnumerator sendEvent(SelectData data)
    {
        yield return new WaitForSeconds(0.2f);

        if (evSelectedItem != null)
        {
            evSelectedItem(data);
        }
    }

    private void playSelectedAnimation()
    {
        string name;

        if (_selectedData.isCorrect)
        {
            name = "DoubtSelectCorrect";
        }
        else
        {
            name = "DoubtSelectInCorrect";
        }
        _showAnimation.clip = _showAnimation.GetClip(name);
        _showAnimation.Play();
    }

    /// <summary>
    /// Sends one key/value pair, the field name and the chosen master ID; receiveData handles the
    /// reply.
    /// </summary>
    void sendEndDoubt(string selectId)
    {
        string[] vs = new string[2]
        {
            "choice_info_master_id",selectId,
        };
        C.GM().NetMgr.SendPacket(vs, csNetManager.Url_Type.DoubtEndDoubt, gameObject, receiveData);
    }

    /// <summary>
    /// Returns false for an empty reply or one that fails the result check, so that the error popup shows.
    /// </summary>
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
                case csNetManager.Url_Type.DoubtEndDoubt:
                    csGameManager.parsingCoin(res);

                    // Read from res_data.add_free_coin and kept until delayEffect plays the
                    // effect.
                    _addCoin = jsoUtil.jsoIntRead(res, "res_data", "add_free_coin");

                    // Plays the clip chosen by isCorrect.
                    playSelectedAnimation();

                    break;
            }
            return true;
        }

        return false;
    }
}
