/*
 * Turns the _objContent object on or off on request.
 */
using UnityEngine;

public class csListItemVisibleCheck : MonoBehaviour
{
	[SerializeField] GameObject _objContent;
	
	public void setActive(bool flag)
	{
		NGUITools.SetActive(_objContent, flag, false);
	}
}
