using UnityEngine;

/// <summary>
/// Relays animation-event calls to the select object by message name.
/// </summary>
public class csAniStorySelectShow : MonoBehaviour {

	[SerializeField] private csSelectObj _target;

	public void showObjsAnimation()
	{
		// SendMessage requires a receiver, so a missing method on the target logs an error.
		_target.SendMessage( "showObjsAnimation" );
	}
	
	public void finishedShowAnimation()
	{
		_target.SendMessage( "finishedShowAnimation" );
	}
}
