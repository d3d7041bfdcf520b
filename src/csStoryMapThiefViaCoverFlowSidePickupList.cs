/*
 * Fills the side story pickup slots and fades them in. The fade needs both Start to have run and
 * data to have been set, and whichever happens second triggers it, so calling setData before the
 * object starts still works.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csStoryMapThiefViaCoverFlowSidePickupList : MonoBehaviour
{
	[SerializeField] private csStoryMapThiefMainSideItem2[] _items = null;
	
	private UIWidget _widget;
	
	[SerializeField] private UIWidget _widgetNewSideStoryFrame = null;

	private bool _started;
	private bool _dataSet;
	
	void Awake()
	{
		_widget = gameObject.GetComponent<UIWidget>();
	}

    void Start()
	{
	    _started = true;
		startAnimation();
	}

	public bool setData(List<ThiefSideMasterData> list, bool isHaveNewStory)
	{
		_dataSet = false;
		// Both branches set _dataSet, so the result is true whenever there is at least one slot,
		// even with an empty list. Slots past the end of the list keep their old data.
		for (int index = 0; index < _items.Length; ++index)
		{
			if (index < list.Count)
			{
				_items[index].setData(list[index]);
				_dataSet = true;
			}
			else
			{
				//下位階層用のデータがあって、高位階層のデータが不足している場合
				MyDebug.Log("No DATA side master data ");
				_dataSet = true;
			}
		}

		_widgetNewSideStoryFrame.gameObject.SetActive(isHaveNewStory);

		startAnimation();
		return _dataSet;
	}
	
	private void startAnimation()
	{
		if (_started && _dataSet)
		{
			StartCoroutine(showAnimation());
		}
	}

	private IEnumerator showAnimation()
	{
		float alpha = 0f;
		// Fades in at 1 per second, taking about one second; a visible new-story frame follows the
		// same alpha.
		while (alpha < 1f)
		{
			alpha += (1f * Time.deltaTime);
            _widget.alpha = alpha;

            if( _widgetNewSideStoryFrame.gameObject.activeSelf )
            {
                _widgetNewSideStoryFrame.alpha = alpha;

            }
			yield return null;
		}

		alpha = 1f;
        _widget.alpha = alpha;
        
		if( _widgetNewSideStoryFrame.gameObject.activeSelf )
		{
			_widgetNewSideStoryFrame.alpha = alpha;

			// 数秒後にフェードアウト
			yield return new WaitForSeconds(3f);

			// The frame then fades out at 2 per second, taking about half a second, while the main
			// widget stays at full alpha.
			while (alpha > 0f)
			{
				alpha -= (2f * Time.deltaTime);
				_widgetNewSideStoryFrame.alpha = alpha;
				yield return null;
			}

			alpha = 0f;
			_widgetNewSideStoryFrame.alpha = alpha;
		}
    }
}
