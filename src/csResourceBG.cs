/*
 * Keeps an instance of the ObjBlack prefab until the attached UITexture has a texture. Awake
 * instantiates it and parents it under the MainRoot-tagged object, and Start repeats the
 * parenting. Update destroys both the overlay and this component once mainTexture is set.
 */
using UnityEngine;

public class csResourceBG : MonoBehaviour {
	
	private GameObject _objBlack;
	private UITexture _textureBG;
	private GameObject _mainPanel;


	void Awake () {
		if (_textureBG == null) {
			_textureBG = this.gameObject.GetComponent<UITexture> ();
		}
		_mainPanel = GameObject.FindGameObjectWithTag("MainRoot");
		string strLoadFileName = "Prefabs/Common/ObjBlack";
		_objBlack = Instantiate(Resources.Load(strLoadFileName), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
		if (_objBlack == null) {
			Debug.Log ("ERROR !!!! createInstance !!!!!!!!! item is null");
		}

		if (_mainPanel == null) {
			return;
		}
		_objBlack.transform.parent = _mainPanel.transform;
		_objBlack.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		// The overlay's local z is set to -500 under MainRoot.
		csAssistFunc.LocalTransformSetZ(_objBlack.transform, -500.0f);
	}
	
	void Start () {
		_mainPanel = GameObject.FindGameObjectWithTag("MainRoot");
		if (_mainPanel == null) {
			Debug.Log ("mainpanel null");
			return;
		}
		_objBlack.transform.parent = _mainPanel.transform;
		_objBlack.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		csAssistFunc.LocalTransformSetZ(_objBlack.transform, -500.0f);
	}
	
	
	void Update () {
		if (_textureBG.mainTexture != null) {
			Destroy(_objBlack);
			Destroy(this);
		}
	}
}
