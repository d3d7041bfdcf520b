using UnityEngine;

public class csTutorialManager : MonoBehaviour
{
}
