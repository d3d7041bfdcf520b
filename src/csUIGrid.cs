using UnityEngine;

public class csUIGrid : UIGrid
{
}
