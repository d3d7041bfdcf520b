/*
 * Cycles a label through a shared static list of "Now Loading" texts, one step every duration
 * seconds; because progress and index are static, a new instance resumes where the previous one
 * stopped.
 */
using System.Collections.Generic;
using UnityEngine;

public class csLoadingNowLoading : MonoBehaviour
{
	[SerializeField]
	private UILabel _labelNowLoading;

	private static float progress = 0f;

	public float duration = 0.3f;

	static List<string> keyList;

	static int index = 0;

	public  csLoadingNowLoading()
	{
	}

	private void Start ()
	{
		if( keyList == null )
		{
			keyList = new List<string>();
			
			keyList.Add( "Now Loading" );
			keyList.Add( "Now Loading" );
			keyList.Add( "Now Loading." );
			keyList.Add( "Now Loading.." );
			keyList.Add( "Now Loading..." );
		}
		
		if( keyList == null
		   || keyList.Count == 0 )
		{
			GameObject.Destroy( this.gameObject );
			return;
		}
		
		SetLabel();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( keyList == null
		   || 0 >= keyList.Count )
			return;
			
		progress += 1f / duration * Time.deltaTime;
		
		if( 1f < progress )
		{
			// Subtracting 1 rather than zeroing keeps the overshoot, so uneven frame times do not
			// drift the rhythm.
			progress += -1f;
			
			// Wraps after the last entry; the first text is listed twice, so it shows for two
			// steps.
			index = ( index + 1 ) % keyList.Count;
			
			SetLabel();
		}
	}

	void SetLabel()
	{
		_labelNowLoading.text = keyList[ index ];
	}
}
