using UnityEngine;

public class csPlaySound : MonoBehaviour
{
}
