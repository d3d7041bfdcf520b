/*
 * A result view that only declares inspector references. It holds the same labels and sub list as
 * csStoryResultPage but none of its button handlers.
 */
using UnityEngine;


public class csStoryResultSidePage : csStoryResultBase {
	// PROPERTY -------------------------------------------

	// protected ----------------------
	// private ------------------------
	// Unity Inspector ----------------
	[SerializeField]
	private UILabel _labelLevelAfter = null;
	[SerializeField]
	private UILabel _labelLevelBefore = null;
	[SerializeField]
	private UILabel _labelKitaPoint = null;
	[SerializeField]
	private UILabel _labelHP = null;
	[SerializeField]
	private UILabel _labelDoubtSuccess = null;
	[SerializeField]
	private UILabel _labelDoubtFail = null;
	/// <summary>
	/// The sub list is typed as csStoryResultPageSubList, so it reuses that component's grid and
	/// scroll view references.
	/// </summary>
	[SerializeField]
	private csStoryResultPageSubList _subList = null;
	[SerializeField]
	private UILabel _labelMessage01 = null;
	[SerializeField]
	private UILabel _labelResult = null;
	[SerializeField]
	private UILabel _labelExp = null;
	[SerializeField]
	private UILabel _labelExpPlus = null;
	[SerializeField]
	private UILabel _labelUnlockStoryMessage = null;

	// METHOD ---------------------------------------------

	// PUBLIC -------------------------
}
