/*
 * Scrolls the attached UITexture sideways by adding speed to its UV x offset every frame, so the
 * scroll rate depends on frame rate.
 */
using UnityEngine;

public class csMoveTexture : MonoBehaviour {

	private UITexture texture;

	[SerializeField] private float speed;
	// Use this for initialization
	void Start () {

		texture = this.gameObject.GetComponent<UITexture> ();

	}

	void Update(){
		texture.uvRect = new Rect(texture.uvRect.x + speed, texture.uvRect.y,texture.uvRect.width, texture.uvRect.height);
	}
}
