/*
 * Keeps an auto-play button in step with the global auto-play setting. A touch only flips the
 * setting; Update notices the change, swaps the sprite, starts or stops a pulsing alpha tween, and
 * passes the new value to the scene's csStory.
 */
using UnityEngine;
using System.Collections;

public class csStoryAutoPlayBtn : MonoBehaviour
{
    const string kSpriteNameOn = "img_auto";
    const string kSpriteNameOff = "img_auto_off";

    [SerializeField] private UISprite _sprite = null;
    [SerializeField] private csColorUpdater _colorUpdate = null;

    private csGameManager GM = null;

    private bool isAutoPlay;

    private csStory _story = null;

    private void Awake()
    {
        GM = C.GM();

        // Starting from the opposite value makes the first Update see a change and apply the
        // current setting.
        isAutoPlay = !GM.GameInfo.AutoPlay;

        _story = FindObjectOfType<csStory>();

    }

    private void Update()
    {
        if (isAutoPlay == GM.GameInfo.AutoPlay)
        {
            return;
        }

        isAutoPlay = GM.GameInfo.AutoPlay;

        if (isAutoPlay)
        {
            _sprite.spriteName = kSpriteNameOn;
                
            _colorUpdate.updateAlpha(0f);

            // The tween drives updateAlpha on the colour updater from 0 to 0.5 over 0.7 seconds
            // after a 0.3 second delay, and ping-pong looping repeats it until iTween.Stop.
            Hashtable ht = new Hashtable();

            ht.Add("from", 0f);
            ht.Add("to", 0.5f);
            ht.Add("time", 0.7f);
            ht.Add("delay", 0.3f);
            ht.Add("onupdate", "updateAlpha");
            ht.Add("easetype", iTween.EaseType.linear.ToString());
            ht.Add("looptype",  iTween.LoopType.pingPong);

            iTween.ValueTo(_colorUpdate.gameObject, ht);

            _story.setSettingAutoPlay(isAutoPlay);
            
        }
        else
        {
            _sprite.spriteName = kSpriteNameOff;

            iTween.Stop(_colorUpdate.gameObject);

            _story.setSettingAutoPlay(isAutoPlay);
        }
    }

    public void OnTouchBtn()
    {
        GM.GameInfo.AutoPlay = !GM.GameInfo.AutoPlay;
    }
}
