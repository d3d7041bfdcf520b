using UnityEngine;

/// <summary>
/// Centering for the side-story grid. It centers like NGUI's UICenterOnChild (CenterOn,
/// centeredObject, springStrength, onFinished); the dummy objects of the grid are skipped by the
/// callers through csSideStoryPageGrid's index converters, not here.
/// </summary>
public class csCenterOnChildForSideStory : UICenterOnChild
{
}
