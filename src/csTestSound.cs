/*
 * Scene component whose start only runs the csSceneBase start sequence.
 */
using UnityEngine;


public class csTestSound : csSceneBase {

	protected override void Start () {

		base.Start () ;
	}
}
