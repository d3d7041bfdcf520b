using UnityEngine;

/// <summary>
/// Start and Update are empty, so it does nothing yet.
/// </summary>
public class csInfoMemoKaitouInfoListItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
    }
    // Update is called once per frame
    void Update () {
	
	}
}
