using UnityEngine;

public class csButtonSound : MonoBehaviour
{
}
