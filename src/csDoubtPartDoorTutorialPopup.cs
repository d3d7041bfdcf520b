/*
 * Opens the door tutorial popup under the object tagged MainRoot and tells listeners when it
 * closes. showPopup returns null if no instance was created, and OnClose raises the event with
 * this popup before calling OnBack.
 */
using UnityEngine;

public class csDoubtPartDoorTutorialPopup : csPopupComponentBase {

	public delegate void DoubtPartDoorTutorialPopup (csDoubtPartDoorTutorialPopup popup);
	public event DoubtPartDoorTutorialPopup evDoubtPartDoorTutorialPopup;

	public static csDoubtPartDoorTutorialPopup showPopup(){
		GameObject obj = getPopup();
		if (obj != null) {
			csDoubtPartDoorTutorialPopup p = obj.GetComponent<csDoubtPartDoorTutorialPopup>();
			return p;
		}
		
		return null;
	}
			
	static GameObject getPopup(){	
		GameObject parent = GameObject.FindWithTag("MainRoot");	
		string path = "Project/Thief/Prefabs/DoubtPart/DoubtPartDoorTutorialPopup";	
		return csPopupComponentBase.createInstance(parent, path, -630);
	}
		
	void OnDestroy(){
		// Drops all subscribers so the destroyed popup keeps no handlers alive.
		evDoubtPartDoorTutorialPopup = null;
	}
	
	public void OnClose(){
		// Subscribers are optional, so the event is only raised when one exists.
		if(evDoubtPartDoorTutorialPopup != null){
			evDoubtPartDoorTutorialPopup(this);
		}
		
		this.OnBack();
	}
}
