/*
 * Flashes a color overlay whenever any of its animation units raises evNeedKira. Awake subscribes
 * to every unit and hides the overlay, and each event restarts the showAnimation coroutine from
 * zero alpha. OnDestroy removes those subscriptions.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class csThiefCoinHoshiAddAnimation : MonoBehaviour 
{
	[SerializeField]
	private csThiefCoinHoshiAddAnimationUnit[] _units;
	
	[SerializeField]
	private csThiefCoinHoshiCount _counter;
	
	[SerializeField]
	private csColorUpdater _color;
	
	private void Awake()
	{
		for(int i = 0; i < 10; i++){
			Debug.Log( "MOU TUKAWANAI NANNDA KORE ABUNAI!!!" );
			Debug.Log( "MOU TUKAWANAI NANNDA KORE ABUNAI!!!" );
		}
		foreach(csThiefCoinHoshiAddAnimationUnit anim in _units){
			anim.evNeedKira += new csThiefCoinHoshiAddAnimationUnit.NeedKirakira(evFinishGoal);
		}
			
		_color.a = 0f;
	}
	
	private void OnDestroy()
	{
		foreach(csThiefCoinHoshiAddAnimationUnit anim in _units){
			anim.evNeedKira -= new csThiefCoinHoshiAddAnimationUnit.NeedKirakira(evFinishGoal);
		}
	}
	
	private int _prevHoshi;
	private void Update(){
	}
	
	private void evFinishGoal(){
		// The coroutine is started by name, so that StopCoroutine with the same name can cancel a
		// running flash before the new one begins.
		StopCoroutine("showAnimation");
		StartCoroutine("showAnimation");
	}
	
	private System.Collections.IEnumerator showAnimation() {
		
		_color.a = 0f;
		yield return null;
		
		// Alpha rises at 1.6 per second and reaches 0.8 in about 0.5 s. It then holds for 0.3 s
		// and falls at the same rate before being pinned to 0.
		while(_color.a < 0.8f){
			_color.a += 0.8f * Time.deltaTime * 2f;
			yield return null;
		}
		
		yield return new WaitForSeconds(0.3f);
		
		while(_color.a > 0f){
			_color.a -= 0.8f * Time.deltaTime * 2f;
			yield return null;
		}
		_color.a = 0f;
	}
}
