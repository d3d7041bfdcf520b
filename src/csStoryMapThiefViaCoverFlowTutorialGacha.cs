/*
 * Gives the gacha cover-flow tutorial step its save key and string key by overriding the base
 * class properties, and sets itself as the static instance in Start.
 */
using UnityEngine;

public class csStoryMapThiefViaCoverFlowTutorialGacha : csStoryMapThiefViaCoverFlowTutorialBase {

	private static csStoryMapThiefViaCoverFlowTutorialGacha	_instance	= null;

	#region property
	public override string KeySave {
		get { return "ThiefViaCoverFlowTutorialGacha"; }
	}
	public override string KeyString {
		get { return "TU000010"; }
	}

	public static csStoryMapThiefViaCoverFlowTutorialGacha instance {
		get { return _instance; }
	}
	#endregion

	#region monobehaviour function
	void Start() {
		_instance = this;
	}
	#endregion

	#region static function
	/// <summary>
	/// Static, so it works with no instance present; it writes 1 under the same string that KeySave
	/// returns, so the two literals must stay identical.
	/// </summary>
	public static void KillTutorial() {
		PlayerPrefs.SetInt( "ThiefViaCoverFlowTutorialGacha", 1 );
	}
	#endregion
}
