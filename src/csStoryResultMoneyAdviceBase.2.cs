/*
 * Base for the money advice result views. Init keeps the money data, and Start waits 1.5 seconds
 * before it runs the MoveNextScene coroutine.
 */
using System.Collections;
using UnityEngine;

public class csStoryResultMoneyAdviceBase : csStoryResultBase {
	// PROPERTY -------------------------------------------
	// protected ----------------------
	protected csStoryResultSwapData.Money _data = null;
	// METHOD ---------------------------------------------
	// PUBLIC -------------------------
	// Unity Functions ----------------
	protected override void Start() {
		base.Start();

		StartCoroutine(delayLoadNextScene());
	}

	IEnumerator delayLoadNextScene() {
		yield return new WaitForSeconds(1.5f);

		// Yielding the nested coroutine keeps delayLoadNextScene running until MoveNextScene
		// itself finishes.
		yield return StartCoroutine(MoveNextScene());
	}

	// Common -------------------------
	public override void Init(csStoryResultSwapData data) {
		_data = data.MoneyData;
	}
}
