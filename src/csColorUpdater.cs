/*
 * Pushes the RGBA value in the public r, g, b and a fields onto NGUI sprites, textures, labels,
 * widgets and materials, and only its alpha onto panels, both in play mode and in the editor. Each
 * frame, Update compares the fields with a cached copy and writes only when one of them differs,
 * so animating the fields drives the targets. updateAlpha is a separate path that changes only
 * alpha and ignores both the tween flag and the cache.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class csColorUpdater : MonoBehaviour
{
	[SerializeField]
	private UIPanel _panel ;
	[SerializeField]
	private UISprite _sprite ;
	[SerializeField]
	private UITexture _texture ;
	[SerializeField]
	private UILabel _label ;
	[SerializeField]
	private UIWidget _widget ;

	[SerializeField]
	private Material _material;
	
	[SerializeField]
	private List<UIPanel> _panels ;
	[SerializeField]
	private List<UISprite> _sprites ;
	[SerializeField]
	private List<UITexture> _textures ;
	[SerializeField]
	private List<UILabel> _labels ;
	[SerializeField]
	private List<UIWidget> _widgets ;
	[SerializeField]
	private List<Material> _materials;
	
	/// <summary>
	/// While this is true, Update still records new values in the cache but applies nothing, so
	/// clearing the flag later does not re-apply them until a field changes again.
	/// </summary>
	bool _isTweenAnimation = false ;
	
	public bool IsTweenAnimation
	{
		get { return _isTweenAnimation ; }
		set { _isTweenAnimation = value; }
	}
	public float r = 1f ;
	public float g = 1f ;
	public float b = 1f ;
	public float a = 1f ;
	
	/// <summary>
	/// These hold the last values Update saw; any difference from r, g, b or a triggers a write.
	/// </summary>
	private float _oriR = 1f ;
	private float _oriG = 1f ;
	private float _oriB = 1f ;
	private float _oriA = 1f ;
	
	// Use this for initialization
	void Awake ()
	{
		// Seeding the cache with the serialized values means the first Update writes nothing
		// unless a field has changed since load.
		_oriR = r ;
		_oriG = g ;
		_oriB = b ;
		_oriA = a ;
		
		// Empty single references fall back to components on this same GameObject; the lists are
		// never filled automatically.
		if( _sprite == null )
		{
			_sprite = gameObject.GetComponent<UISprite>() ;
		}
		if( _texture == null )
		{
			_texture = gameObject.GetComponent<UITexture>() ;
		}
		if( _label == null )
		{
			_label = gameObject.GetComponent<UILabel>() ;
		}
		if( _panel == null )
		{
			_panel = gameObject.GetComponent<UIPanel>() ;
		}
		if( _widget == null )
		{
			_widget = gameObject.GetComponent<UIWidget>() ;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if( _oriR == r && _oriG == g && _oriB == b && _oriA == a )
		{
			return ;
		}
		
		_oriR = r ;
		_oriG = g ;
		_oriB = b ;
		_oriA = a ;
		
		if( _isTweenAnimation == false )
		{
			if( _sprite != null )
			{
				_sprite.color = new Color( r, g, b, a ) ;
			}
			if( _sprites != null )
			{
				foreach( UISprite temp in  _sprites )
				{
					temp.color = new Color( r, g, b, a ) ;
				}
			}
			if( _texture != null )
			{
				_texture.color = new Color( r, g, b, a ) ;
			}
			if( _textures != null )
			{
				foreach( UITexture temp in  _textures )
				{
					temp.color = new Color( r, g, b, a ) ;
				}
			}
			if( _label != null )
			{
				_label.color = new Color( r, g, b, a ) ;
			}
			if( _labels != null )
			{
				foreach( UILabel temp in  _labels )
				{
					temp.color = new Color( r, g, b, a ) ;
				}
			}
			if( _widget != null )
			{
				_widget.color = new Color( r, g, b, a ) ;
			}
			if( _widgets != null )
			{
				foreach( UIWidget temp in  _widgets )
				{
					temp.color = new Color( r, g, b, a ) ;
				}
			}
			// Panels have no colour, so they take only the alpha channel.
			if( _panel != null )
			{
				_panel.alpha = a ;
			}
			if( _panels != null )
			{
				foreach( UIPanel temp in  _panels )
				{
					temp.alpha = a ;
				}
			}
			if( _material != null )
			{
				_material.color = new Color( r, g, b, a ) ;
			}
			if( _materials != null )
			{
				foreach( Material temp in  _materials )
				{
					temp.color = new Color( r, g, b, a) ;
				}
			}
		}
	}
	
	public void updateAlpha( float val )
	{
		// Each colour target keeps its own RGB and takes val as its alpha. Its list entries are
		// then given that target's whole colour, so they are touched only when the single
		// reference is set, and they end up with its RGB. A sprite coloured (1, 0, 0, 1) with val
		// 0.5 turns every listed sprite to (1, 0, 0, 0.5).
		if( _sprite != null )
		{
			Color col = _sprite.color ;
			col.a = val ;
			_sprite.color = col ;

			if( _sprites != null )
			{
				foreach( UISprite temp in  _sprites )
				{
					temp.color = col ;
				}
			}
		}
		if( _texture != null )
		{
			Color col = _texture.color ;
			col.a = val ;
			_texture.color = col ;
			if( _textures != null )
			{
				foreach( UITexture temp in  _textures )
				{
					temp.color = col ;
				}
			}
		}
		if( _label != null )
		{
			Color col = _label.color ;
			col.a = val ;
			_label.color = col ;
			if( _labels != null )
			{
				foreach( UILabel temp in  _labels )
				{
					temp.color = col ;
				}
			}
		}
		if( _widget != null )
		{
			Color col = _widget.color ;
			col.a = val ;
			_widget.color = col ;
			if( _widgets != null )
			{
				foreach( UIWidget temp in  _widgets )
				{
					temp.color = col ;
				}
			}
		}
		if( _panel != null )
		{
			_panel.alpha = val ;
		}
		// Unlike the other lists, panels are updated whether or not _panel is set.
		if( _panels != null )
		{
			foreach( UIPanel temp in  _panels )
			{
				temp.alpha = val ;
			}
		}
		if( _material != null )
		{
			Color col = _material.color ;
			col.a = val ;
			_material.color = col ;
			if( _materials != null )
			{
				foreach( Material temp in  _materials )
				{
					temp.color = col ;
				}
			}
		}
	}
}
