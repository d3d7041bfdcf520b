/*
 * Plays the staff roll's background music. Each UpdateFrame plays the BGM named by Params while
 * its entry is active, and otherwise plays "Sound/".
 */
using UnityEngine;


public class csStaffRollSound : csStaffRollObject {

	#region +++++ Static +++++

	public static csStaffRollSound current;

	public static string kKEY_PREFABS_NAME = "StaffRollSound";

	#endregion

	#region +++++ member vars . . . . +++++

	private void Awake() {
		StaffRollData				= new csStaffRollBase();
	}

	#endregion

	public override void UpdateFrame(float f) {
		base.UpdateFrame(f);
		csStaffRollBase data = StaffRollData;
		if (data != null && data.StaffRollType != csStaffRollBase.StaffRollTypeKind.None && data.IsActive(f)) {
			C.GM().SoundMgr.playBGM(data.Params);
		} else {
			C.GM().SoundMgr.playBGM("Sound/");
		}
	}
}
