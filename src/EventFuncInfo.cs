/*
 * Holds a key, a target GameObject and a message name, all set once by the constructor and exposed
 * only through read-only properties.
 */
using UnityEngine;

public class EventFuncInfo
{
	private GameObject _target;
	private string _key = string.Empty;
	private string _messageName = string.Empty;

	public EventFuncInfo(string key, GameObject target, string messageName)
	{
		_key = key;
		_target = target;
		_messageName = messageName;
	}

	public string Key { get { return _key; } }
	public string MessageName { get { return _messageName; } }
	public GameObject Target { get { return _target; } }
}
