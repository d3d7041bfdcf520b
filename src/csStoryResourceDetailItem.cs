/*
 * One scene row in the resource detail list. Init stores the key and the scene, and Start then
 * shows the idx, the content on a single line, the small id and the sprite position for that key.
 * A click forwards the scene through evTouchItem.
 */
using UnityEngine;

public class csStoryResourceDetailItem : MonoBehaviour
{
	public delegate void TouchItem(SceneData data);
	public event TouchItem evTouchItem;
	
	[SerializeField]
	private UILabel _labelIdx;
	[SerializeField]
	private UILabel _labelContent;
	[SerializeField]
	private UILabel _labelSmallId;
	[SerializeField]
	private UILabel _labelPos;
	
	private SceneData _sceneData;
	private string _key;

	private void Start()
	{
		if (_sceneData != null) {
			_labelIdx.text = "idx\n" + _sceneData.idx;
			_labelContent.text = _sceneData.content.Replace('\n', ' ');
			_labelSmallId.text = _sceneData.small_id;
			_labelPos.text = string.Empty;
			// The position label stays empty when the scene has no sprite data for this key.
			var spData = _sceneData.GetSpriteData(_key);
			if (spData != null) {
				_labelPos.text = "pos:" + spData.position;
			}
		}
	}

	public void Init(string key, SceneData data)
	{
		_key = key;
		_sceneData = data;
	}
	
	private void OnClick()
	{
		if (evTouchItem != null && _sceneData != null) {
			evTouchItem(_sceneData);
		}
	}
}
