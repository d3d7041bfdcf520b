/*
 * Test button at (0, 300) that shows the game manager's loading display.
 */
using UnityEngine;

public class csTestDepth : MonoBehaviour
{
	void OnGUI()
	{
		if( GUI.Button( new Rect( 0, 300, 100, 100 ), string.Empty ) )
		{
			SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>().DrawLoading();
		}
	}
}
