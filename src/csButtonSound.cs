using UnityEngine;

/// <summary>
/// Plays the button's sound effect when the button is clicked. Disabling the component silences
/// the button; the click message reaches disabled components too, so OnClick checks enabled.
/// </summary>
public class csButtonSound : MonoBehaviour
{
	[SerializeField] private AudioClip _audioClip;

	private void OnClick()
	{
		if (!enabled)
		{
			return;
		}
		C.GM().SoundMgr.play(_audioClip);
	}
}
