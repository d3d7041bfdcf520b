using UnityEngine;

public class csSideStoryPageGrid : UIGrid
{
}
