using UnityEngine;

/// <summary>
/// Shows the "next page" indicator only when the story is idle: not drawing, delay passed, labels
/// shown, updates enabled and auto play off. With no Parent it always shows.
/// </summary>
public class csStoryNextScenario : csStoryUserStatusPartsBase
{
	[SerializeField]
	private UIWidget _widgetThief;

	[SerializeField]
	private UISprite _spriteNext;
	[SerializeField]
	private UISprite[] _spriteNextType2;
	
	private bool _isAnimating = false;
	private Vector3 _homePos;

	[SerializeField]
	private float _moveNextLength = 30;
	
	[SerializeField]
	private iTween.EaseType _easeType = iTween.EaseType.linear;
	
	void Update()
	{
        bool iActive = false;

        if (Parent != null)
        {
            iActive = !Parent.Story.IsDrawing &&
                     Parent.Story.isPassedDelayTime &&
                     !Parent.Story.StoryAni.isDontShowLabelMode(null);
            if (!Parent.Story.checkUpdateEnable())
            {
                iActive = false;
            }

            if(Parent.Story.BoolAutoPlayOn == true)
            {
                iActive = false;
            }
        }
        else
        {
            iActive = true;
        }

        if (!iActive)
        {
			if(_widgetThief != null)
			{
				_widgetThief.alpha = 0.0f;
			}
		
            updateAllAlpha(0.0f);
        }
        else
        {
			if(_widgetThief != null)
			{
				_widgetThief.alpha = 1.0f;
			}
        		
            // Phase cycles 0 to 0.99 twice a second; at Time.time 1.2 it is 240 % 100 = 40, so val
            // is 0.4.
            int valWk = ((int)(Time.time * 200.0f)) % 100;
            float val = valWk / 100.0f;
	        updateIndentAlpha(val);
        }

    }

    public void commitView()
	{
	}
	
	/// <summary>
	/// Each following sprite lags 0.33 behind and wraps into 0..1, so alpha runs 0.3 to 1.0 as a
	/// wave. With val 0.4 the phases are 0.4, 0.07, 0.74, giving alphas 0.58, 0.349, 0.818.
	/// </summary>
	private void updateIndentAlpha(float val)
	{
		float val_wk = val;
		foreach( UISprite targetSprite in _spriteNextType2)
		{
			targetSprite.alpha = 0.7f * val_wk + 0.3f;
			
			val_wk -= 0.33f;
			if(val_wk < 0.0f)
			{
				val_wk += 1.0f;
			}
		}
	}
	private void updateAllAlpha(float val)
	{
		foreach( UISprite targetSprite in _spriteNextType2)
		{
			targetSprite.alpha = val;
		}
	}
}
