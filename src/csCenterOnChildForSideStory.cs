using UnityEngine;

public class csCenterOnChildForSideStory : UICenterOnChild
{
}
