using UnityEngine;

public class csThiefCoinStarAnimation : MonoBehaviour
{
}
