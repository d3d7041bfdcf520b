/*
 * Hides the frame texture at Awake. Once the story reports a type other than NONE, it fades the
 * frame in only for side stories, at 2 alpha per second, about half a second from zero.
 */
using UnityEngine;
using System.Collections;

public class csStoryThiefSideStoryFrameEnable : MonoBehaviour {

	[SerializeField] private csStory _story;

	private UITexture _tex;
	// Use this for initialization
	void Awake () {
	
		_tex = GetComponent<UITexture> ();
		if( _tex != null )
		{
			_tex.alpha = 0;
		}
	}

	IEnumerator Start()
	{
		while( _story.StorySceneType == StoryType.NONE )
		{
			yield return null;
		}

		if( _story.StorySceneType == StoryType.SIDESTORY )
		{
			float count = _tex.alpha;
			while( count < 1 )
			{
				count += 2 * Time.deltaTime;
				_tex.alpha = count;
				yield return null;
			}
			_tex.alpha = 1;
		}
	}
}
