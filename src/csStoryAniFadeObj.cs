using UnityEngine;

/// <summary>
/// フェードイン･アウトオブジェクト
/// </summary>
public class csStoryAniFadeObj : csStoryAnimationObjBase
{
}
