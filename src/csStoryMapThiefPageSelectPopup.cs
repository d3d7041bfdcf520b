/*
 * Empty component; Start and Update do nothing.
 */
using UnityEngine;

public class csStoryMapThiefPageSelectPopup : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
