using UnityEngine;

/// <summary>
/// The project's grid. Its callers use it exactly as NGUI's UIGrid (AddChild, GetChild,
/// GetChildList, Reposition), so it adds nothing of its own.
/// </summary>
public class csUIGrid : UIGrid
{
}
