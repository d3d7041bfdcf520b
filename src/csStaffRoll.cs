/*
 * Shows the staff roll page and returns to the previous scene when the roll finishes.
 */
using UnityEngine;

public class csStaffRoll : csSceneBase 
{

	private csStaffRollPage _staffRollPage;
	
	
	protected override void Start ()
	{
		base.Start ();

		if (null != ObjectPage) {
			_staffRollPage = ObjectPage.GetComponent<csStaffRollPage>();
            // Finishing the roll returns to whichever scene was open before.
            _staffRollPage.evActionFinishStaffRoll += _staffRollPage => {
            C.GM().MovePrevScene();
            };

        }

    }
}
