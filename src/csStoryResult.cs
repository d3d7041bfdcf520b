using UnityEngine;

public class csStoryResult : csSceneBase
{
	public enum StoryResultType
	{
	}
}
