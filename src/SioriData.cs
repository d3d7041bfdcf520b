/*
 * Holds three strings (scene index, selection info and selection links), each empty by default.
 * clearData resets all three and setSioriData replaces all three; both are virtual so subclasses
 * can extend them.
 */
using UnityEngine;

public class SioriData {

	public string sioriSceneIdx = string.Empty;
	public string sioriSelectInfo = string.Empty;
	public string sioriSelectLinks = string.Empty;

	public virtual void clearData()
	{
		this.sioriSceneIdx = string.Empty; 
		this.sioriSelectInfo = string.Empty;
		this.sioriSelectLinks = string.Empty;
	}

	public virtual void setSioriData(string sioriIdx, string sioriSelectedInfo, string sioriSelectedLinks)
	{
		this.sioriSceneIdx = sioriIdx;
		this.sioriSelectInfo = sioriSelectedInfo;
		this.sioriSelectLinks = sioriSelectedLinks;
	}
}
