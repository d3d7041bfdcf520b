/*
 * In debug mode, toggles the active state of every target object after eight mouse-button presses
 * within five seconds of the first press.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csTouchActiveSwitch : MonoBehaviour {
	#region member
	[SerializeField] private GameObject[] _targets;
	private int cnt;
	#endregion

	#region mono
	void Start(){
		cnt = 0;
	}
	void Update() {
		if(C.isDEBUGMODE){
			if( Input.GetMouseButtonDown(0) ){
				// The first press starts the five-second window that resets the count.
				if(cnt == 0)StartCoroutine(ResetWatch());
				cnt++;
			}
			if(8 <= cnt){
				foreach(GameObject dbg in this._targets){
					dbg.SetActive(!dbg.activeSelf);
				}
				cnt = 0;
				StopCoroutine("ResetWatch");
			}
		}
	}
	private IEnumerator ResetWatch(){
		yield return new WaitForSeconds( 5f );
		cnt = 0;
	}
	#endregion
}
