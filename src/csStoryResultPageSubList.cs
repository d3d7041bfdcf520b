/*
 * Only holds inspector references to a grid and a scroll view and defines no behavior of its own.
 */
using UnityEngine;

public class csStoryResultPageSubList : MonoBehaviour {
	// PROPERTY -------------------------------------------

	// protected ----------------------
	// private ------------------------
	// Unity Inspector ----------------
	[SerializeField]
	private UIGrid _grid = null;
	[SerializeField]
	private UIScrollView _scrollView = null;

	// METHOD ---------------------------------------------

	// PUBLIC -------------------------
}
