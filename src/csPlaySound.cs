using UnityEngine;

/// <summary>
/// Plays the sound effect named by Filename, a file under Sound/ such as "se01", when its object
/// is clicked.
/// </summary>
public class csPlaySound : MonoBehaviour
{
	[SerializeField] private string _filename = string.Empty;

	public string Filename
	{
		get { return _filename; }
		set { _filename = value; }
	}

	private void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(_filename))
		{
			return;
		}
		C.GM().SoundMgr.play("Sound/" + _filename);
	}
}
