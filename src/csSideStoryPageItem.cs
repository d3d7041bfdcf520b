using UnityEngine;

public class csSideStoryPageItem : MonoBehaviour
{
}
