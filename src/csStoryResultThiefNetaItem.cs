/*
 * Shows a neta card being acquired. setNetaId marks the neta as acquired, hands it to the card and
 * plays a rotation animation after an index-based delay.
 */
using UnityEngine;
using System.Collections;

public class csStoryResultThiefNetaItem : MonoBehaviour {
	// PROPERTY -------------------------------------------

	// protected ----------------------
	// private ------------------------
	// Unity Inspector ----------------
	[SerializeField]
	private csStoryMapThiefNetaCard _card = null;
	[SerializeField]
	private Animation _anim = null;

	// METHOD ---------------------------------------------
	private string _netaThumbnail;

	// PUBLIC -------------------------
	// Unity Function -----------------

	public void setNetaId(string netaId, int index) {
		if (!string.IsNullOrEmpty(netaId)) {
			// The object is activated first because a coroutine cannot start on an inactive
			// GameObject. An empty id leaves the item untouched.
			gameObject.SetActive(true);

			//데이터 초기화
			StartCoroutine(delayPlayAnimation(index));

			ThiefNetaData data = C.GM().StrMgr.Neta.getNetaData(netaId);
			data.setStatus(ThiefNetaData.NetaStatus.acquire);
			_card.setData(data);
		}
	}

	private IEnumerator delayPlayAnimation(int idx) {
		// The delay is (index + 1) × 0.5 s, so index 2 waits 1.5 s and the cards turn one after
		// another.
		yield return new WaitForSeconds((idx + 1) * 0.5f);
		playAnimation();
	}

	//애니.
	private void playAnimation() {
		_anim.clip = _anim.GetClip("GetNetaCardRotation");
		if (_anim.clip != null) {
			_anim.clip.frameRate = 0f;
			_anim.Play();
		}
	}

	// Unity Inspector ----------------
}
