/*
 * Wraps iTween.ScaleTo in a 0.3 second scale of x and y, and attaches an oncomplete callback on
 * the target object only when a target is passed.
 */
using UnityEngine;
using System;
using System.Collections;

public class csGameObjAnimation : MonoBehaviour
{
	public static void ScaleTo(GameObject obj, float sizeX, float sizeY, GameObject target, string oncomplete)
	{
		if(sizeX == 0.0f)	sizeX = 0.0001f;
		if(sizeY == 0.0f)	sizeY = 0.0001f;
		
		Hashtable args = new Hashtable();
		args.Add ("x", sizeX);
		args.Add ("y", sizeY);

		// ScaleAnimationTime
		args.Add ("time", 0.3f);

		if((target != null) && (!target.Equals(string.Empty)))
		{
			args.Add ("oncompletetarget", target);
			args.Add ("oncomplete", oncomplete);
		}
		iTween.ScaleTo(obj, args);
	}
}
