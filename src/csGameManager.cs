using UnityEngine;

public class csGameManager : SingletonMonoBehaviour<csGameManager>
{
	public enum SceneState
	{
	}
}
