using UnityEngine;

// 스토리에서 Skip On/Off될 때 버튼의 표시를 제어하기 위한 클래스.
public class csSkipButtonVisibleSwitcher : MonoBehaviour
{
	[SerializeField] private csStory _story = null;
	[SerializeField] private GameObject _objBtn = null;

	void Awake()
	{

	}

	/// <summary>
	/// Polled each frame so the button follows IsSkip without needing an event from csStory.
	/// </summary>
	void Update()
	{
		_objBtn.SetActive(_story.IsSkip);
	}
}
