/*
 * When the animation finishes, runs the optional close callback and then closes the popup.
 */
using UnityEngine;

public class csStoryThiefGetPopupBase : csPopupComponentBase {

	public delegate void ClosePopup();

	protected ClosePopup _evClosePopup;

	public void evAniFinished() {
		if(this._evClosePopup != null) {
			_evClosePopup();
		}
		this.close();
	}

}
