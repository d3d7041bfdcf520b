using UnityEngine;

public class csStoryMapThiefArrowAnimation : MonoBehaviour
{
}
