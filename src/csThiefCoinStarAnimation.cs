using System.Collections;
using UnityEngine;

/// <summary>
/// The star count beside the star-dust bar. A gain lights the glow, swaps in the new count at its
/// peak and fades out again; setStarCount swaps the count with no effect.
/// </summary>
public class csThiefCoinStarAnimation : MonoBehaviour {
	[SerializeField] private UILabel _labelStar = null;
	[SerializeField] private csColorUpdater _glow = null;

	/// <summary>
	/// Alpha change per second of the glow; about a quarter of a second each way.
	/// </summary>
	private const float kFadeSpeed = 4.0f;

	public void setAlphaZero() {
		StopAllCoroutines();
		_glow.a = 0;
	}

	public void setStarCount(string count) {
		_labelStar.text = count;
	}

	/// <summary>
	/// A new gain restarts the effect from the current glow, so the last count given wins.
	/// </summary>
	public void startPlusAni(string targetCount) {
		StopCoroutine("plusAnimation");
		StartCoroutine("plusAnimation", targetCount);
	}

	private IEnumerator plusAnimation(string targetCount) {
		while(_glow.a < 1f) {
			_glow.a = Mathf.Min(1f, _glow.a + kFadeSpeed * Time.deltaTime);
			yield return null;
		}
		setStarCount(targetCount);
		while(_glow.a > 0f) {
			_glow.a = Mathf.Max(0f, _glow.a - kFadeSpeed * Time.deltaTime);
			yield return null;
		}
	}
}
