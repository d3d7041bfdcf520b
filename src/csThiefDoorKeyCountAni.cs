/*
 * Moves itself to a target's position and plays the UseDoorKey clip of its Animation.
 */
using UnityEngine;

public class csThiefDoorKeyCountAni : MonoBehaviour {
	[SerializeField] Animation _anim = null;

	public void playAnimation(Transform target) {
		this.transform.position = target.position;
		_anim.clip = _anim.GetClip("UseDoorKey");
		_anim.clip.frameRate = 0;
		_anim.Play();
	}
}
