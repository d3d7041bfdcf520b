/*
 * Abstract base for alternate story display modes: derived factories fill the protected callbacks
 * and animation reference, while derived classes take rows in setRowData and report through
 * isEnableNextRowData whether another row may be fed.
 */
using UnityEngine;

/// <summary>
/// Story another mode base.
/// </summary>
public abstract class csStoryAnotherModeBase : MonoBehaviour {

	public delegate void FinishedAnotherMode();
	public delegate void NextRowAnotherMode();
	public delegate void NeedResetMainStoryDraws();
	public delegate void MoveHome();

	protected FinishedAnotherMode _evFinishedAnotherMode;
	protected NextRowAnotherMode _evNextRow;
	protected NeedResetMainStoryDraws _evResetMainStory;
	protected MoveHome _evMoveHome;
	protected csStoryAnimation _storyAni;

	public abstract bool setRowData(csStory.RowData row, csStoryDataManager dataManager, csStoryDatas storyDatas);
	public abstract bool isEnableNextRowData();
}
