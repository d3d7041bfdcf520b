/*
 * Logs each index after the base wrap-content class updates an item.
 */
using UnityEngine;

public class csEndlessPicker : UIWrapContent
{
    long prevIndex = 0;

    protected override void UpdateItem(Transform item, int index)
    {
        base.UpdateItem(item, index);
        Debug.Log(index);
    }
}
