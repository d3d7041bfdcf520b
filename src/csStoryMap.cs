using UnityEngine;

public class csStoryMap : csSceneBase
{
	public enum InitType
	{
	}
}
