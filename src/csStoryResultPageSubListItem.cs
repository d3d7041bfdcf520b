/*
 * Derives from csStoryResultBase rather than MonoBehaviour and only holds inspector references to
 * a thumbnail texture and a label.
 */
using UnityEngine;

public class csStoryResultPageSubListItem : csStoryResultBase {
	// PROPERTY -------------------------------------------

	// protected ----------------------
	// private ------------------------
	// Unity Inspector ----------------
	[SerializeField]
	private UITexture _texThumb = null;
	[SerializeField]
	private UILabel _labelTest = null;

	// METHOD ---------------------------------------------

	// PUBLIC -------------------------
}
