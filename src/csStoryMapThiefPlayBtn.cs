/*
 * A play button with a circular progress sprite. setIndex turns an index and a maximum into a
 * fraction, and setProgress clamps it to 0–1 and tweens the circle's fill from 0 to that value.
 * The alpha property sets all three sprites together, and setShowFlag turns the button, its sound
 * and its sprites on or off.
 */
using UnityEngine;

public class csStoryMapThiefPlayBtn : MonoBehaviour {

    public UIButton _button;
    public csButtonSound _buttonSound;
    public UISprite _spriteCircle;
    public UISprite _spritePlay;
    public UISprite _spriteBack;

	public float alpha
	{
		get
		{
			return _spriteCircle.alpha;
		}
		set
		{
			if( _spriteCircle.alpha != value )
			{
				_spriteCircle.alpha = value;
			}

			if( _spritePlay.alpha != value )
			{
				_spritePlay.alpha = value;
			}

			if( _spriteBack.alpha != value )
			{
				_spriteBack.alpha = value;
			}
		}
	}

	/// <summary>
	/// For example, index 3 of 4 gives 0.75. A maximum of 0 or below is treated as 1, so index 3
	/// gives 3, which setProgress clamps to 1.
	/// </summary>
	public void setIndex(int index, int max)
	{
		if( max <= 0 )
		{
			max = 1;
		}
		float percent = (( float )index / ( float )max );

		setProgress( percent );
	}

	public void setProgress( float percent )
	{
		if( percent < 0f )
		{
			percent = 0f;
		}

		if( percent > 1f )
		{
			percent = 1f;
		}

		// Stops any running tween on this object so it does not compete with the new one. Each
		// call restarts the fill at 0 rather than from its current value.
		iTween.Stop( this.gameObject );

		float _duration = 0.5f;
		float _delay = 0.1f;

		// Linear tween over 0.5 s after a 0.1 s delay; each step calls updateVal and the end calls
		// endVal on this object.
		iTweenManager.PlayWithHashTable( 0f, percent, _duration, _delay, "updateVal", iTween.EaseType.linear.ToString (), iTween.LoopType.none, this.gameObject, "endVal", this.gameObject);
	}

	public void setStatus( ThiefStageData data )
	{
		setShowFlag(data.IsCanRead);
	}

	public void setShowFlag( bool flag )
	{
		if (_button != null)
			_button.enabled = flag;

		if (_buttonSound != null)
			_buttonSound.enabled = flag;

		if (_spritePlay != null)
			_spritePlay.enabled = flag;

		if (_spriteBack != null)
			_spriteBack.enabled = flag;

		if (_spriteCircle != null)
			_spriteCircle.enabled = flag;
	}

	void updateVal( float val )
	{
		_spriteCircle.fillAmount = val;
	}

	void endVal()
	{
		
	}
}
