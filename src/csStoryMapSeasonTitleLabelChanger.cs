using UnityEngine;

public class csStoryMapSeasonTitleLabelChanger : MonoBehaviour
{
}
