// Stands in for NGUI (the UI toolkit): UIPlayAnimation, a button's part that plays a clip of its target's Animation
// when clicked. Written for this project from the prefabs' use of it, only the part the game relies on: with
// ifDisabledOnPlay EnableThenPlay a click first activates the target's object, and with disableWhenFinished
// DisableAfterReverse the object is deactivated once a backward play of the clip has ended. The playing itself is
// the game's (the button's own handler plays the clip forward or backward).
using UnityEngine;

namespace AnimationOrTween
{
	public enum EnableCondition { DoNothing = 0, EnableThenPlay, IgnoreDisabledState }
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}

public class UIPlayAnimation : MonoBehaviour
{
	public Animation target;
	public string clipName;
	public AnimationOrTween.EnableCondition ifDisabledOnPlay = AnimationOrTween.EnableCondition.DoNothing;
	public AnimationOrTween.DisableCondition disableWhenFinished = AnimationOrTween.DisableCondition.DoNotDisable;

	void OnClick()
	{
		if (target != null && ifDisabledOnPlay == AnimationOrTween.EnableCondition.EnableThenPlay && !target.gameObject.activeSelf)
			NGUITools.SetActive(target.gameObject, true);
	}

	void LateUpdate()
	{
		if (target != null && disableWhenFinished == AnimationOrTween.DisableCondition.DisableAfterReverse && target.gameObject.activeSelf
			&& target[clipName].speed < 0f && !target.isPlaying)
			NGUITools.SetActive(target.gameObject, false);
	}
}
