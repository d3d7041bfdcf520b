/*
 * Copies a stored fill amount onto the sprite every frame, in edit mode as well, after Start seeds
 * that amount from the sprite's current fill.
 */
using UnityEngine;

[ExecuteInEditMode]
public class csSpriteUpdater : MonoBehaviour 
{
	[SerializeField] UISprite _sprite;
	[SerializeField] float _fillAmount = 1.0f;

	// Use this for initialization
	void Start () 
	{
		_sprite = gameObject.GetComponent<UISprite>();

		if( _sprite != null )
		{
			_fillAmount = _sprite.fillAmount;
		}
	}

	void Update () 
	{
		if( _sprite != null )
		{
			_sprite.fillAmount = _fillAmount;
		}
	}
}
