using UnityEngine;

/// <summary>
/// Grid of the side-story page. Object 0 is a dummy, and the objects are grouped three to a
/// column whose first slot (object index a multiple of 3) holds no page, so the pages sit at
/// object indices 1, 2, 4, 5, 7, 8 and so on. The converters turn an object index into the
/// 1-based page number and back.
/// </summary>
public class csSideStoryPageGrid : UIGrid
{
	const int kOBJECTS_PER_COLUMN = 3;
	const int kPAGES_PER_COLUMN = kOBJECTS_PER_COLUMN - 1;

	/// <summary>
	/// Object index to page number: the number of page slots from index 1 up to and including the
	/// index, so a column's empty slot gives the number of the page before it. For example
	/// 1 -> 1, 2 -> 2, 3 -> 2, 4 -> 3, 8 -> 6.
	/// </summary>
	public static int convertObjectIndex(int objectIndex)
	{
		return objectIndex - objectIndex / kOBJECTS_PER_COLUMN;
	}

	/// <summary>
	/// Page number (1-based) to object index, the inverse of convertObjectIndex for page slots:
	/// 1 -> 1, 2 -> 2, 3 -> 4, 4 -> 5, 5 -> 7.
	/// </summary>
	public static int originalConverIndex(int pageIndex)
	{
		return pageIndex + (pageIndex - 1) / kPAGES_PER_COLUMN;
	}
}
