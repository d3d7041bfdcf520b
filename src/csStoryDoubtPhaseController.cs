/*
 * Runs the doubt effect on the story screen. When the temporary data arrives, AllSet saves the
 * camera position, zooms towards the talk character, and loads a doubt animation prefab, chosen by
 * the doubt type, under _objDoubt. That animation can start a light orb animation at _orbCenter.
 * The effect finishes when the light orb ends, or when the main animation ends for the Dammy
 * prefabs or for any type other than DoubtTrue. AllFinish then raises evDoubtEnd and destroys the
 * animation objects; ZoomOut, called separately, returns the camera.
 */
using UnityEngine;

public class csStoryDoubtPhaseController : MonoBehaviour
{
    private enum DoubtPhase
    {
        Animating,
        Finish
    }

    public enum DoubtType
    {
        DoubtTrue,
        DoubtNeutral,
        DoubtFalse
    }  

    /// <summary>
    /// AllSet runs only in the Finish phase, so a second trigger while an animation plays is
    /// ignored.
    /// </summary>
    private DoubtPhase _phase = DoubtPhase.Finish;
    private DoubtType _doubtType = DoubtType.DoubtNeutral;
    private csDoubtAnimation _doubtAnimation;
    /// <summary>
    /// Read through ContentCameraPos, so if the camera is still moving, this holds the place it was
    /// heading for.
    /// </summary>
    private Vector3 _startCameraPos;
    private Vector2 _orbCenter;
    private csTalkChar _talkChar;
    private SceneData.SpriteData _tempSpriteData;
    
    [SerializeField]
    private GameObject _objDoubt;
    [SerializeField]
    private csStory _story;

    /// <summary>
    /// x and y are added to the character's parent position, while z is used as the absolute camera
    /// Z. Example with these defaults: a parent at (100,0,0) gives (60,290,-410).
    /// </summary>
    public float to_pos_x = -40.0f;
    public float to_pos_y = 290f;
    public float to_pos_z = -410.0f;
    public float _zoomin_duration = 0.3f;
    public float _zoomin_delay = 0.05f;
    public float _zoomout_duration = 0.3f;
    public float _zoomout_delay = 0.0f;

    /// <summary>
    /// Selects the Dammy prefab folder, and makes the main animation's end always finish the
    /// effect.
    /// </summary>
    private bool _isDammy = true;

    #region delegate
    public delegate void DoubtEnd(DoubtType doubtType);
    public event DoubtEnd evDoubtEnd;

    #endregion

    #region callback

    public void evCameraWorkEnd()
    {
    }

    /**
     * DoubtChecker 1st stageのレスポンス受信のコールバック
     */
    private void evFinishedTemporaryData(string key)
    {
        AllSet();
    }
    
    private void AllSet()
    {
        if (_phase != DoubtPhase.Finish)
           return;

        if (_story != null)
        {
            _startCameraPos = _story.CameraWork.ContentCameraPos;
            if (_talkChar != null)
            {
                Vector3 localPosition = _talkChar.gameObject.transform.parent.localPosition;
                localPosition.x += to_pos_x;
                localPosition.y += to_pos_y;
                localPosition.z = to_pos_z;
                _story.CameraWork.MoveToPosition(localPosition, _zoomin_duration, _zoomin_delay, iTween.EaseType.easeInExpo, iTween.LoopType.none);
            }
        }
        // 疑惑演出開始
        drawDoubtAnimation(_talkChar, _doubtType);
    }
        
    /*パラメーターは、一応保持。他シーンでの利用になる可能性もあるので、
     *直接アニメーション作成者に伝えてもらう
     */
    public void drawDoubtAnimation(csTalkChar talkChar, DoubtType doubtType)
    {
        _phase = DoubtPhase.Animating;
        // The prefab path ends with the enum name, such as DoubtNeutral.
        string path = "Prefabs/Story/Animation/" + doubtType.ToString();
        if (_isDammy)
        {
            Debug.Log("Doubt Dammy!!!!!!!!!!!!!!!!!!!!!");
            path = "Prefabs/Story/Animation/Dammy/" + doubtType.ToString();
        }
        GameObject prefab = Resources.Load(path) as GameObject;
        GameObject child = NGUITools.AddChild(_objDoubt, prefab);
        child.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        _doubtAnimation = child.GetComponent<csDoubtAnimation>() as csDoubtAnimation;
        // Eye and mouth animation data come from the stored sprite data when present; otherwise
        // both are set to null.
        if (_tempSpriteData != null)
        {
            _doubtAnimation.SetEyeAnimation(_story.DataManager.getAnimDatas(_tempSpriteData.Fullname));
            _doubtAnimation.SetMouthAnimation(_story.DataManager.getAnimDatas(_tempSpriteData.FullnameMouse));
        }
        else
        {
            _doubtAnimation.SetEyeAnimation(null);
            _doubtAnimation.SetMouthAnimation(null);
        }
        _doubtAnimation.SetChar(talkChar);
        _doubtAnimation.evDoubtStartOrb += new csDoubtAnimation.DoubtStartOrb(evDoubtStartOrb);
        _doubtAnimation.evAnimationEnd += new csDoubtAnimation.DoubtAnimationEnd(evFinishDoubtAnimation);
    }

    private void drawLightOrb()
    {
        string path = "Prefabs/Story/Animation/DoubtLightOrb";
        GameObject prefab = Resources.Load(path) as GameObject;
        GameObject child = NGUITools.AddChild(_objDoubt, prefab);
        child.transform.localPosition = new Vector3(_orbCenter.x, _orbCenter.y, 0.0f);

        csDoubtLightOrbAnimation lightOrbAnimation = child.GetComponent<csDoubtLightOrbAnimation>() as csDoubtLightOrbAnimation;
        lightOrbAnimation.evLightOrbAnimationEnd += new csDoubtLightOrbAnimation.LightOrbAnimationEnd(evDoubtEndOrb);
    }

    #endregion

    #region logic

    private void evDoubtStartOrb()
    {
        drawLightOrb();
    }

    private void evDoubtEndOrb()
    {
        AllFinish();
    }

    private void evFinishDoubtAnimation()
    {
        if(_isDammy)
        {
            AllFinish();
        }
        else
        {
            // For DoubtTrue outside Dammy mode, the main animation's end is not the finish; the
            // light orb's end calls AllFinish instead.
            if (_doubtType != DoubtType.DoubtTrue)
            {
                AllFinish();
            }
        }
    }
    
    public void ZoomOut()
    {
        Vector3 localPosition = _startCameraPos;
        // Linear move from the current camera position back to the saved one.
        _story.CameraWork.MoveToPosition(localPosition, _zoomout_duration, _zoomout_delay, iTween.EaseType.linear, iTween.LoopType.none);
    }
    
    private void AllFinish()
    {
        // Cleared and reset before evDoubtEnd runs, so handlers see the Finish phase.
        _tempSpriteData = null;
        _phase = DoubtPhase.Finish;
        if (evDoubtEnd != null)
        {
            evDoubtEnd(_doubtType);
        }

        _doubtAnimation.DestoryObjs();
    }
    #endregion
}
