/*
 * Empty story result view; all behavior comes from csStoryResultBase.
 */
using UnityEngine;

public class csStoryResultKaitouPage : csStoryResultBase 
{
	//----------------------------------------------------------
	//##########################################################
	//----------------------------------------------------------
}
