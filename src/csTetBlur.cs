/*
 * Each frame sets the mip-map bias of the renderer's main texture to _val.
 */
using UnityEngine;

public class csTetBlur : MonoBehaviour {

	public float _val = 1f;

	void Start () {
	
	}

	void Update () {
		gameObject.renderer.material.mainTexture.mipMapBias = _val;

	}
}
