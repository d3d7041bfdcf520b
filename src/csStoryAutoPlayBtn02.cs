/*
 * Follows the same change-driven pattern as csStoryAutoPlayBtn, but with play and pause sprites
 * and no tween. OnTouchBtn flips the global auto-play setting, and the next Update swaps both
 * sprite names and passes the value to the scene's csStory.
 */
using UnityEngine;

public class csStoryAutoPlayBtn02 : MonoBehaviour
{
	const string kSpriteNameOn			= "btn_story_auto_on";
	const string kSpriteNameOff 		= "btn_story_auto_off";
	
	const string kSpriteNamePauseOn		= "btn_story_stop_off";
	const string kSpriteNamePauseOff	= "btn_story_stop_on";

	[SerializeField] private UISprite _spritePlay = null;
	[SerializeField] private UISprite _spritePause = null;
	[SerializeField] private csColorUpdater _colorUpdate = null;
	
	private csGameManager GM = null;

	private bool isAutoPlay;

	private csStory _story = null;
	
	private void Awake()
	{
		GM = C.GM();

        // Negating the stored setting makes the first Update apply the current state.
        isAutoPlay = !GM.GameInfo.AutoPlay;

        _story = FindObjectOfType<csStory>();

    }
	
	private void Update()
	{
		// Skipping unchanged frames keeps setSettingAutoPlay from being called every frame.
		if( isAutoPlay == GM.GameInfo.AutoPlay )
		{
			return;
		}
		
		isAutoPlay = GM.GameInfo.AutoPlay;
		
		if( isAutoPlay )
		{
			_spritePlay.spriteName = kSpriteNameOn;
			_spritePause.spriteName = kSpriteNamePauseOn;

            _story.setSettingAutoPlay(isAutoPlay);
			
		}
		else
		{
			_spritePlay.spriteName = kSpriteNameOff;
			_spritePause.spriteName = kSpriteNamePauseOff;

            _story.setSettingAutoPlay(isAutoPlay);
		}
	}

	public void OnTouchBtn()
	{
		GM.GameInfo.AutoPlay = !GM.GameInfo.AutoPlay;
	}

}
