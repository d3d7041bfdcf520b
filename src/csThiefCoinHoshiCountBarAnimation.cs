/*
 * Copies one slider's value to another every frame and pulses a colour alpha while the counter
 * reports an animation: it fades in to 0.7, swings between 0.45 and 0.7, then fades out to 0 once
 * the animation stops.
 */
using UnityEngine;
using System.Collections;

public class csThiefCoinHoshiCountBarAnimation : MonoBehaviour {
	[SerializeField] csThiefCoinHoshiCount _counter = null;
	[SerializeField] private UISlider _target = null;
	[SerializeField] private UISlider _my = null;
	[SerializeField] private csColorUpdater _color = null;

	private bool _isShow = false;

	void Start() {
	}

	void Update() {
		if(_counter.IsAnimationNow){
			if(!_isShow) {
				_isShow = true;
				// Each new animation restarts the pulse from alpha 0. At 1.4 alpha per second, the
				// fade-in takes about 0.5 s.
				StopAllCoroutines();
				StartCoroutine(showAnimation());
			}
		} else {
			_isShow = false;
		}
		
		_my.value = _target.value;
	}

	private IEnumerator showAnimation() {
		_color.a = 0;

		yield return null;

		while(_color.a < 0.7f) {
			_color.a += 0.7f * Time.deltaTime * 2;
			yield return null;
		}
		bool plus = false;
		while(_isShow) {
			if(plus) {
				_color.a += 0.7f * Time.deltaTime * 2;
				if(_color.a >= 0.7f) {
					plus = false;
				}
			} else {
				_color.a -= 0.7f * Time.deltaTime * 2;
				if(_color.a < 0.45f) {
					plus = true;
				}
			}
			yield return null;
		}
		while(_color.a > 0) {
			_color.a -= 0.7f * Time.deltaTime * 2;
			yield return null;
		}

		_color.a = 0;
		_isShow = false;
	}
}
