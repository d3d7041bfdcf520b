using UnityEngine;

public enum ePOPUP_TYPE
{
	OK,
	YESNO
}
