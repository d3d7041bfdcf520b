/*
 * Test for a blur shader. It finds the material of a UITexture or SsSprite and removes itself if
 * there is none. The blurOn and blurOff buttons use iTween to move the shader's _Distance between
 * 0 and _macDistance over one second. The shader buttons swap both renderers to another material
 * and set a new target distance.
 */
using UnityEngine;
using System.Collections;

public class csTetBlur2 : MonoBehaviour {

	UITexture _texture;
	SsSprite _sprite;
	Material _material;

	[SerializeField]
	Material _materialForSsSprite;

	[SerializeField]
	Material _material01;
	[SerializeField]
	Material _material02;

	float _macDistance		= 0.001f;
	// Use this for initialization
	void Start () {
		_texture				= gameObject.GetComponent<UITexture>();
		_sprite					= gameObject.GetComponent<SsSprite>();

		// A UITexture takes priority. For a sprite, only the first material is used for the blur
		// value.
		if(_texture != null)
		{
			_material = _texture.material;
		}
		else if(_sprite != null)
		{
			_material = _sprite._materials[0];
		}

		if (_material == null)
		{
			// Only this component is destroyed; the GameObject stays.
			Destroy(this);
		}
	}

	void OnGUI()
	{
		float thisSceneWidth = Screen.width;
		float sy = 0;
		float h = 50;
		if(GUI.Button(new Rect(thisSceneWidth-100,sy,100,h),"blurOn"))
		{
			
			Hashtable param = new Hashtable();
			param.Add("from",0);
			param.Add("to",_macDistance);
			param.Add("time",1);

			
			param.Add("onupdate","changeValue");
			param.Add("easetype","Linear");

			// iTween calls changeValue on this object each step with the current value.
			iTween.ValueTo(gameObject, param);
			
		}
		sy += h + 10;
		if(GUI.Button(new Rect(thisSceneWidth-100,sy,100,h),"blurOff"))
		{

			Hashtable param = new Hashtable();
			param.Add("from",_macDistance);
			param.Add("to",0);
			param.Add("time",1);
			
			
			param.Add("onupdate","changeValue");
			param.Add("easetype","Linear");
			
			iTween.ValueTo(gameObject, param);
		}
		sy += h + 10;

		if(GUI.Button(new Rect(thisSceneWidth-100,sy,100,h),"shader01"))
		{
			_material = _material01;
			if(_texture != null)
			{
				_texture.material = _material01;
			}
			if(_sprite != null)
			{
				for(int ii=0; ii<_sprite._materials.Length; ii++)
				{
					_sprite._materials[ii] = _material01;
				}
			}

			if(_materialForSsSprite != null)
			{
				_materialForSsSprite.shader					= Shader.Find("Custom/UnlitTransparentColoredBlurred");
			}
			// Later blurOn and blurOff tweens use this new end value. A tween that is already
			// running keeps its old range.
			_macDistance									= 0.011f;
		}
		sy += h + 10;
		if(GUI.Button(new Rect(thisSceneWidth-100,sy,100,h),"shader02"))
		{
			_material = _material02;
			if(_texture != null)
			{
				_texture.material = _material02;
			}
			if(_sprite != null)
			{
				for(int ii=0; ii<_sprite._materials.Length; ii++)
				{
					_sprite._materials[ii] = _material02;
				}
			}

			if(_materialForSsSprite != null)
			{
				_materialForSsSprite.shader					= Shader.Find("Custom/UnlitTransparentColoredBlurred2");
			}
			_macDistance									= 0.005f;
		}
	}


	/// <summary>
	/// Writes to whichever material the last shader button chose, and also to the shared SsSprite
	/// material when one is set.
	/// </summary>
	void changeValue(float val)
	{
		_material.SetFloat("_Distance",val);
		if(_materialForSsSprite != null)
		{
			_materialForSsSprite.SetFloat("_Distance",val);
		}

		if(_texture != null)
		{
			_texture.SendMessage("OnValidate");
		}

	}
}
