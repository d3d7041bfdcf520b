using UnityEngine;

public class csiOSWithoutOff : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		// The editor also counts as not iPhone, so the object is destroyed there too.
		if ( Application.platform != RuntimePlatform.IPhonePlayer ) {
			Destroy( gameObject );
		}
	}
}
