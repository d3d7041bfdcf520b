/*
 * Holds a picked choice's local id and its link.
 */
using UnityEngine;

public class SelectedData {
	
	public string localId;
	public string link;
}
