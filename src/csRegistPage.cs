/*
 * Registration page handlers: OnRegist only logs, and the name handlers do nothing.
 */
using UnityEngine;

public class csRegistPage : csFullSCComponentBase {

    public void OnRegist()
    {
        UnityEngine.Debug.Log ("Regist");
    }

    public void OnFirstNameSubmit()
    {

    }

    public void OnFirstNameOnChange()
    {

    }

    public void OnLastNameSubmit()
    {

    }

    public void OnLastNameOnChange()
    {

    }
}
