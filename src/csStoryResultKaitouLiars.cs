/*
 * Liars view with no members of its own; behavior comes from csStoryResultLiars.
 */
using UnityEngine;


public class csStoryResultKaitouLiars : csStoryResultLiars
{
	//----------------------------------------------------------
	//##########################################################
	//----------------------------------------------------------
}
