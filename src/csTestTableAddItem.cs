/*
 * Test grid filler. Two IMGUI buttons each load a different resource prefab through
 * csAssistFunc.LoadResObj and add it as a child of the UIGrid. evAddEvent only writes a log line.
 */
using UnityEngine;

public class csTestTableAddItem : MonoBehaviour {

	[SerializeField]
	UIGrid _grid;

	// Use this for initialization
	void Start () {
	
	}

		
	void OnGUI () {

		if(GUI.Button(new Rect(0,0,100,100),"ADD"))
		{
			addItem();
		}
		if(GUI.Button(new Rect(0,100,100,100),"ADD02"))
		{
			addItem02();
		}
	}

	void addItem()
	{
		string path = "Test/TestListItem";
		GameObject obj = csAssistFunc.LoadResObj( gameObject,path );
		
		_grid.AddChild(obj.transform,false);
	}

	void addItem02()
	{
		string path = "Test/TestListItem01";
		GameObject obj = csAssistFunc.LoadResObj( gameObject,path );
		
		_grid.AddChild(obj.transform,false);
	}

	public void evAddEvent()
	{
		Debug.Log("FFFFFFFFFFFFFFFFF");
	}


}
