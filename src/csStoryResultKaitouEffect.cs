/*
 * Story result view that only declares two serialized labels for the inspector; nothing in this
 * class reads or writes them.
 */
using UnityEngine;

public class csStoryResultKaitouEffect : csStoryResultBase
{
	//----------------------------------------------------------
	//##########################################################
	//----------------------------------------------------------
	[SerializeField]
	private	UILabel	  	_labelResult		= null;
	[SerializeField]
	private UILabel     _labelChangePoint	= null;
	
	
	//----------------------------------------------------------
	//##########################################################
	//----------------------------------------------------------
}
