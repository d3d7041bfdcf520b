/*
 * Opens the action tutorial popup under the object tagged MainRoot and tells listeners when it
 * closes. showPopup returns null if no instance was created, and OnClose raises the event with
 * this popup before calling OnBack.
 */
using UnityEngine;

public class csDoubtPartActionTutorialPopup : csPopupComponentBase {

	public delegate void DoubtPartActionTutorialPopup (csDoubtPartActionTutorialPopup popup);
	public event DoubtPartActionTutorialPopup evDoubtPartActionTutorialPopup;

	public static csDoubtPartActionTutorialPopup showPopup(){
		GameObject obj = getPopup();
		if (obj != null) {
			csDoubtPartActionTutorialPopup p = obj.GetComponent<csDoubtPartActionTutorialPopup>();
			return p;
		}
		
		return null;
	}
			
	static GameObject getPopup(){	
		GameObject parent = GameObject.FindWithTag("MainRoot");	
		string path = "Project/Thief/Prefabs/DoubtPart/DoubtPartActionTutorialPopup";	
		return csPopupComponentBase.createInstance(parent, path, -630);
	}
		
	void OnDestroy(){
		// Drops all subscribers so the destroyed popup keeps no handlers alive.
		evDoubtPartActionTutorialPopup = null;
	}
	
	public void OnClose(){
		// Subscribers are optional, so the event is only raised when one exists.
		if(evDoubtPartActionTutorialPopup != null){
			evDoubtPartActionTutorialPopup(this);
		}
		
		this.OnBack();
	}
	

		
}
