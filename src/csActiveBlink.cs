/*
 * Toggles the target object's active state after an optional delay, one flip every time seconds,
 * until the flip count is reached or Stop sets the count to zero.
 */
using UnityEngine;
using System.Collections;

public class csActiveBlink : MonoBehaviour {
	
	public GameObject target;
	public float delay;
	public float time = 0.6f;
	public int blinkCount = -1;
	
	//---------------------------------------------------------
	IEnumerator Start () {
		
		if ( null == target ) yield break;
		if ( time <= 0f ) yield break;
		
		if ( 0f < delay ) {
			yield return new WaitForSeconds( delay );
		}
		
		// A negative count means keep blinking; int.MaxValue flips never run out in practice.
		if ( blinkCount < 0 ) blinkCount = int.MaxValue;
		int currentCount = 0;
		while( currentCount < blinkCount ) {
			yield return new WaitForSeconds( time );
			// Each pass flips the state, so an even count leaves the target as it started.
			target.SetActive( !target.activeSelf );
			++currentCount;
		}
		
	}
	
	//---------------------------------------------------------
	void OnDestroy () { Stop(); }
	
	//---------------------------------------------------------
	public void Stop () { blinkCount = 0; }
}
