using UnityEngine;

public class csNetManager : MonoBehaviour
{
	public enum Url_Type
	{
	}
}
