using UnityEngine;

public class GameHandler : MonoBehaviour
{
	public delegate void Proc();
}
