/*
 * Shows a two-button popup under the object tagged MainRoot that lets the player choose free play
 * or auto play. showPopup creates the instance and resets its state through Init. Either button
 * handler writes the choice to C.GM().GameInfo.AutoPlay, locks both buttons and starts a fade-out
 * tween. The tween feeds panel alpha to evUpdate and finishes in evEnd, which raises
 * evActionSelectAutoPlay and then destroys the popup, so subscribers hear about the choice only
 * after the fade completes.
 */
using UnityEngine;
using System;

public class csSelectAutoPlay : MonoBehaviour
{
    //----------------------------------
    public delegate void ActionSelectAutoPlay();
    /// <summary>
    /// Raised from evEnd at most once per popup, after AutoPlay has already been set by the chosen
    /// button.
    /// </summary>
    public event ActionSelectAutoPlay evActionSelectAutoPlay;

    //----------------------------------
	private string _key;

    //----------------------------------
    private bool _isSelected;
	
    //----------------------------------
    [SerializeField]
    UIPanel	_panel;
    
    //----------------------------------
	[SerializeField]
    private UIButton _buttonFreePlay;
    [SerializeField]
    private UIButton _buttonAutoPlay;

    //----------------------------------
    // anim
    public float	_duration	= 0.5f;
    public float    _delay      = 0.2f;

    //----------------------------------
    public static csSelectAutoPlay showPopup(string key)
    {
        GameObject popup = getPopup();
        if(null != popup)
        {
            csSelectAutoPlay cls = popup.GetComponent<csSelectAutoPlay>();
            cls.Init(key);
        }

        return popup.GetComponent<csSelectAutoPlay>();
    }

    private static GameObject getPopup() 
	{
		// When no object carries the MainRoot tag, this logs and returns null, and no popup is
		// created.
		GameObject mainroot = GameObject.FindWithTag("MainRoot");
        if(null == mainroot)
        {
			Debug.Log("$$$$$$$$$$$$ Set Tag!!! MainPanel $$$$$$$$$$$$$$");
			return null;
		}

		string path = "Project/Thief/Prefabs/Common/SelectAutoPlay";
		return createInstance(mainroot, path);
	}
	
    private static GameObject createInstance(GameObject parent, string path)
	{
		GameObject inst = NGUITools.AddChild(parent, Resources.Load(path) as GameObject);
		inst.transform.localScale = new Vector3 (1f, 1f, 1f);

		// Z 값 설정 
		csAssistFunc.LocalTransformSetZ (inst.transform, -630f);

		// Depth 값 설정 
		UIPanel panel = inst.GetComponent<UIPanel>();
        // The popup sits at local Z -630, and its panel depth is one above the current foreground
        // depth so it draws over panels already on screen.
        panel.depth = csAssistFunc.getForegroundDepth() + 1;

		return inst;
	}

    //----------------------------------
    void Init(string key)
    {
        _key = key;

        _isSelected = false;
    }
	
    //----------------------------------
    void OnDestory()
    {
        evActionSelectAutoPlay = null;
    }

	//----------------------------------
	void evUpdate(float v)
	{
		_panel.alpha = v;
	}
	
	//----------------------------------
	void evEnd()
	{
        //-------------------------
        if (null != evActionSelectAutoPlay)
            evActionSelectAutoPlay();

        //-------------------------
        UnityEngine.Object.Destroy (gameObject);
	}

    //----------------------------------
    public void OnFreePlay()
    {
		// _isSelected lets only the first press count. Any later press on either button before the
		// popup is destroyed does nothing, and disabling both buttons also blocks input.
		if (false == _isSelected) 
		{
            _buttonFreePlay.enabled = false;
            _buttonAutoPlay.enabled = false;

            C.GM().GameInfo.AutoPlay = false;
			// Fades from 1.0 to 0.0 over _duration seconds after a wait of _delay seconds with
			// cubic ease-out, naming evUpdate as the per-step handler and evEnd as the completion
			// handler on this gameObject.
			iTweenManager.PlayWithHashTable(1.0f, 0.0f, _duration, _delay, "evUpdate", iTween.EaseType.easeOutCubic.ToString(), iTween.LoopType.none, gameObject, "evEnd", gameObject);
			_isSelected = true;
		}
    }

    //----------------------------------
    public void OnAutoPlay()
    {
        if (false == _isSelected)
        {
            _buttonFreePlay.enabled = false;
            _buttonAutoPlay.enabled = false;

            C.GM().GameInfo.AutoPlay = true;
			iTweenManager.PlayWithHashTable(1.0f, 0.0f, _duration, _delay, "evUpdate", iTween.EaseType.easeOutCubic.ToString(), iTween.LoopType.none, gameObject, "evEnd", gameObject);
			_isSelected = true;
        }
    }

}
