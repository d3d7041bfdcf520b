/*
 * A component whose Start and Update methods are empty, so it does nothing.
 */
using UnityEngine;

public class csDoubtsActionChecker : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
