using UnityEngine;

public class csBuyCoin2 : MonoBehaviour
{
	public class PayInfo
	{
	}
}
