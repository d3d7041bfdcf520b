using UnityEngine;

public class csGachaThiefTabMissionItem : MonoBehaviour
{
}
