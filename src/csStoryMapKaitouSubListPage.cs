/*
 * Holds a scroll view and grid reference in a csFullSCComponentBase subclass, with no behaviour of
 * its own.
 */
using UnityEngine;

public class csStoryMapKaitouSubListPage : csFullSCComponentBase
{
	[SerializeField] private UIScrollView _scrollView;
	[SerializeField] private UIGrid _grid;
}
