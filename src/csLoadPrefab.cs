/*
 * Instantiates the assigned prefab on Awake and parents it to this object at the local origin.
 */
using UnityEngine;

public class csLoadPrefab : MonoBehaviour {
	
	[SerializeField]
	private GameObject _prefab;
	
	void Awake () {
		if (_prefab != null) {
			GameObject obj = Instantiate (_prefab) as GameObject;
			if (obj != null) {
				obj.transform.parent = gameObject.transform;
				obj.transform.localPosition = Vector3.zero;
			}
		}
	}
}
