using UnityEngine;

public class TypeEffect : MonoBehaviour
{
	public delegate void FinishTypeEffect(bool boolDon);
	public delegate void SetAnimationFrame(int uImgNo, int frame);
}
