/*
 * Unity component whose Start and Update methods are empty, so attaching it adds no behaviour.
 */
using UnityEngine;

public class csCharParser : MonoBehaviour {

	// ***************************************
	// FUNCTION
	// ***************************************
	void Start () {
	}

	// ***************************************
	// FUNCTION
	// ***************************************
	void Update () {}
}
