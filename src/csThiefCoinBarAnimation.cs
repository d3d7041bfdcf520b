using UnityEngine;

public class csThiefCoinBarAnimation : MonoBehaviour
{
}
