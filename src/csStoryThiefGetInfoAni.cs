/*
 * Plays the ShowGetInfo clip on start; when evAniFinished is called at the clip's end, it passes
 * control to the popup, which closes.
 */
using UnityEngine;

public class csStoryThiefGetInfoAni : MonoBehaviour {
	
	[SerializeField]
	private csStoryThiefGetPopupBase _popup;
	
	[SerializeField]
	private Animation _anim;
	
	void Start () {
		this.startAnimation();
	}
	
	public void startAnimation() {
		_anim.clip = _anim.GetClip ("ShowGetInfo");
		_anim.clip.frameRate = 0;
		_anim.Play ();
	}

	[SerializeField]
	private void evAniFinished() {
		this._popup.evAniFinished();
	}

}
