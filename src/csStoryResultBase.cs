/*
 * Base for story result views: Awake finds the scene object named StoryResult and caches its
 * csStoryResult, and the protected helpers forward view loading and destruction to it.
 */
using UnityEngine;

public class csStoryResultBase : csFullSCComponentBase {
	private csStoryResult _storyResult;

	protected csStoryResult StoryResult {
		get { return _storyResult;	}
	}

	protected override void Awake()
	{
		base.Awake();

		GameObject obj = GameObject.Find("StoryResult");
		// With no object named StoryResult, _storyResult stays null and the forwarding helpers
		// have no target.
		if(obj != null) {
			_storyResult = obj.GetComponent<csStoryResult>();
		}
	}

	/// <summary>
	/// Empty hook; subclasses override it to copy the swap data fields their Start later reads.
	/// </summary>
	public virtual void Init(csStoryResultSwapData data)
	{
	}

	protected GameObject LoadViewWithType(csStoryResult.StoryResultType resultType)
	{
		return StoryResult.LoadViewWithType(resultType);
	}
	
	protected GameObject LoadViewNoStack(csStoryResult.StoryResultType resultType)
	{
		return StoryResult.LoadViewNoStack(resultType);
	}

	protected void DestroyView()
	{
		StoryResult.DestroyView(this);
	}
}
