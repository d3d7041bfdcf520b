/*
 * Forwards press state to the target's method, named by message, through SendMessage.
 */
using UnityEngine;

public class csMiniCharaTapChekcer : MonoBehaviour {
    public GameObject target = null;
    public string message;

    private void OnPress( bool isPress ) {
        this.target.SendMessage( this.message, isPress );
    }
}
