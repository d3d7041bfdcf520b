/*
 * A class with only an empty constructor and no state.
 */
using UnityEngine;

public class csRenderTarget
{

	public csRenderTarget ()
	{
	}
}
