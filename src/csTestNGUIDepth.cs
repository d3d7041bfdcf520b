/*
 * Logs the name of the NGUI button whose click is being handled.
 */
using UnityEngine;

public class csTestNGUIDepth : MonoBehaviour {

	public void click() {
		Debug.Log( UIButton.current.gameObject.name ) ;
	}
}
