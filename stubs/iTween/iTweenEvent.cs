// Stand-in for iTweenEvent, iTween's component that holds a named tween set up in a prefab, written for this
// project from its callers in src (GetEvent and Play). The tween settings live in the prefab assets, which are
// not here: as the assets would, an object has an event for each name the game asks for, and an event made
// here holds no tween, so Play starts nothing.
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
	public string tweenName = "";

	/// The event of this name on obj, added when the object has none.
	public static iTweenEvent GetEvent(GameObject obj, string tweenName)
	{
		foreach (iTweenEvent e in obj.GetComponents<iTweenEvent>())
			if (e.tweenName == tweenName) return e;
		iTweenEvent made = obj.AddComponent<iTweenEvent>();
		made.tweenName = tweenName;
		return made;
	}

	public void Play() {}
}
