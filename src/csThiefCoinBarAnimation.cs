using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Glow effects of the star-dust bar. A gain first flashes the bar, then the counter starts and
/// the plus glow pulses until the counter stops it.
/// </summary>
public class csThiefCoinBarAnimation : MonoBehaviour {
	[SerializeField] private csColorUpdater _barGlow = null;
	[SerializeField] private csColorUpdater _plusGlow = null;

	/// <summary>
	/// Alpha change per second of both glows; the flash takes about a quarter of a second each way.
	/// </summary>
	private const float kFadeSpeed = 4.0f;

	private bool _isPlus = false;

	public void setAlphaZero() {
		StopAllCoroutines();
		_isPlus = false;
		_barGlow.a = 0;
		_plusGlow.a = 0;
	}

	/// <summary>
	/// onEnd runs at the peak of the flash, so the counter starts while the bar is lit.
	/// </summary>
	public void startBarAnimation(Action onEnd) {
		StopCoroutine("barAnimation");
		StartCoroutine("barAnimation", onEnd);
	}

	public void startPlusAni() {
		_isPlus = true;
		StopCoroutine("plusAnimation");
		StartCoroutine("plusAnimation");
	}

	public void stopPlusAni() {
		_isPlus = false;
	}

	private IEnumerator barAnimation(Action onEnd) {
		while(_barGlow.a < 1f) {
			_barGlow.a = Mathf.Min(1f, _barGlow.a + kFadeSpeed * Time.deltaTime);
			yield return null;
		}
		if(onEnd != null) {
			onEnd();
		}
		while(_barGlow.a > 0f) {
			_barGlow.a = Mathf.Max(0f, _barGlow.a - kFadeSpeed * Time.deltaTime);
			yield return null;
		}
	}

	/// <summary>
	/// Pulses between 0.45 and 0.7 while the counter runs, then fades out.
	/// </summary>
	private IEnumerator plusAnimation() {
		bool up = true;
		while(_isPlus) {
			if(up) {
				_plusGlow.a += kFadeSpeed * 0.5f * Time.deltaTime;
				if(_plusGlow.a >= 0.7f) {
					up = false;
				}
			} else {
				_plusGlow.a -= kFadeSpeed * 0.5f * Time.deltaTime;
				if(_plusGlow.a < 0.45f) {
					up = true;
				}
			}
			yield return null;
		}
		while(_plusGlow.a > 0f) {
			_plusGlow.a = Mathf.Max(0f, _plusGlow.a - kFadeSpeed * Time.deltaTime);
			yield return null;
		}
	}
}
