using UnityEngine;

/// <summary>
/// The left and right scroll arrows of a list. An arrow shows only while the list can move that
/// way, and a shown arrow swings outward and back to invite the swipe.
/// </summary>
public class csStoryMapThiefArrowAnimation : MonoBehaviour
{
	[SerializeField] private GameObject _objLeft;
	[SerializeField] private GameObject _objRight;

	/// <summary>
	/// Distance of the swing in pixels and its length in seconds.
	/// </summary>
	[SerializeField] private float _swing = 10f;
	[SerializeField] private float _period = 1f;

	private Vector3 _leftOrigin;
	private Vector3 _rightOrigin;
	private float _time;

	public bool LeftEnable
	{
		set { _objLeft.SetActive(value); }
	}

	public bool RightEnable
	{
		set { _objRight.SetActive(value); }
	}

	private void Awake()
	{
		_leftOrigin = _objLeft.transform.localPosition;
		_rightOrigin = _objRight.transform.localPosition;
	}

	/// <summary>
	/// Both arrows share one phase, so they always swing together.
	/// </summary>
	private void Update()
	{
		_time += Time.deltaTime;
		float offset = _swing * Mathf.Abs(Mathf.Sin(_time * Mathf.PI / _period));
		_objLeft.transform.localPosition = _leftOrigin + new Vector3(-offset, 0f, 0f);
		_objRight.transform.localPosition = _rightOrigin + new Vector3(offset, 0f, 0f);
	}
}
