/*
 * A scroll bar marker whose index is set by its creator; OnClickItem raises evClickItem with that
 * index if anyone has subscribed.
 */
using UnityEngine;

public class csStoryMapThiefScrollBarBackItem : MonoBehaviour 
{
	public int index = 0;
	public delegate void ClickItem(int index);
	public event ClickItem evClickItem;

	public void OnClickItem()
	{
		if(evClickItem != null)
		{
			evClickItem(index);
		}
	}
}
