/*
 * Compares byte arrays by value, has an empty Start, and draws a button whose click does nothing.
 */
using UnityEngine;

using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

public class csArchive : MonoBehaviour {

    private void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 100), "F"))
        {
        }
    }

	void Start () {
	
	}

    public bool ByteArraysEqual(byte[] b1, byte[] b2)  
    {
    	// Two arrays count as equal when they are the same reference or both null, or when their
    	// lengths and every element match.
    	if (b1 == b2) return true;
    	if (b1 == null || b2 == null) return false;
    	if (b1.Length != b2.Length) return false;
    	for (int i = 0; i < b1.Length; i++) 
    	{
    		if (b1[i] != b2[i]) return false;
    	}
	    return true;
    }	
}
