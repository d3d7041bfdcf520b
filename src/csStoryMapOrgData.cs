using UnityEngine;

public class csStoryMapOrgData : MonoBehaviour
{
}
