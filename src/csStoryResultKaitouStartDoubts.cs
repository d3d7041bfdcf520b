/*
 * Opening screen of the doubt part. Init sets the title and clears _nextScene. The buttons store a
 * target in _nextScene and play StartDoubtsOP backward, and the animation event methods then act
 * on that target. Every button is ignored while the animation is playing.
 */
using UnityEngine;

public class csStoryResultKaitouStartDoubts : csStoryResultBase 
{
	//----------------------------------------------------------
	//##########################################################
	//----------------------------------------------------------

	[SerializeField]
	private UILabel		_labelTitle 		= null;
	
	[SerializeField]
	private UISprite	_spriteBullet		= null;
	
	[SerializeField]
	private Animation	_animOP				= null;
	
	private NextSceneType	_nextScene		= NextSceneType.None;
	
	private bool		_isNext				= false;
	
	//----------------------------------------------------------
	//##########################################################
	//----------------------------------------------------------
	
	private const string kANIKEY_OP			= "StartDoubtsOP";
	
	//----------------------------------------------------------
	private void PlayAnimation( bool isReverse )
	{
		// A reverse play starts at the clip's end and runs at 1.8 times speed, so a 1 s clip takes
		// about 0.56 s. A forward play starts at 0 at normal speed.
		_animOP[ kANIKEY_OP ].speed		= isReverse ? -1.8f : 1f;
		_animOP[ kANIKEY_OP ].time		= isReverse ? _animOP[ kANIKEY_OP ].length : 0f;
		_animOP.Play();
	}
	
	//----------------------------------------------------------
	public override void Init( csStoryResultSwapData data )
	{
		{
			if( _labelTitle != null )
			{
				_labelTitle.text = "ダウトパート 嘘つきを探せ!";
			}
		}
		
		// With None stored, evEndAnimation hides the bullet sprite.
		_nextScene = NextSceneType.None;
	}
	
	//----------------------------------------------------------
	// Common
	
	private bool IsPlaying()
	{
		return _animOP.isPlaying;
	}
	
	//----------------------------------------------------------
	// Designer Event
	
	public void OnPrev()
	{
		if( IsPlaying() )
			return;
		
		_nextScene = NextSceneType.Prev;
		PlayAnimation(true);
	}
	
	public void OnNext()
	{
		if( IsPlaying() )
			return;
		
		
		
		// Yes leads to OnReminisce and no leads to OnSkip, and both go through the same playing
		// check.
		csPopup.showPopupYESNO(
			string.Empty,
			string.Empty,
			GM.StrMgr.GetStringFromXML("ST000009"),
		    (string key)=>{ OnReminisce(); },
		    (string key)=>{ OnSkip(); }
		);
	}
	
	public void OnSkip()
	{
		if( IsPlaying() )
			return;
		
		_nextScene = NextSceneType.Liars;
		PlayAnimation(true);
	}
	
	public void OnReminisce()
	{
		if( IsPlaying() )
			return;
		
		_nextScene = NextSceneType.Reminisce;
		PlayAnimation(true);
	}
	
	//----------------------------------------------------------
	
	public void evStartAnimation() 
	{
		// Prev returns to the previous scene, Reminisce loads the reminisce view, Liars loads the
		// Kaitou liars view without stacking, and None does nothing.
		switch( _nextScene )
		{
		case NextSceneType.Prev:
			GM.MovePrevScene();
			break;
		case NextSceneType.Reminisce:
			StoryResult.LoadReminisce();
			break;
		case NextSceneType.Liars:
			LoadViewNoStack( csStoryResult.StoryResultType.KaitouLiars );
			break;
		case NextSceneType.None:
			break;
		}
	}
	
	public void evEndAnimation()
	{
		switch( _nextScene )
		{
		case NextSceneType.Prev:
			break;
		case NextSceneType.Reminisce:
			break;
		case NextSceneType.Liars:
			break;
		case NextSceneType.None:
			// Only None hides the bullet sprite; the other targets leave it as it is.
			_spriteBullet.alpha = 0f;
			break;
		}
	}
	
	//----------------------------------------------------------
	
	private enum NextSceneType
	{
		None,
		Prev,
		Reminisce,
		Liars
	}
}
