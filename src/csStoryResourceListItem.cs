/*
 * One resource row. ResourceListItemData holds a number, key, name, size text and either an
 * animation or a texture. Init must store the data before Start, which then shows whichever
 * resource is present and hides the other view. A click forwards the data through evTouchItem.
 */
using UnityEngine;

public class csStoryResourceListItem : MonoBehaviour
{
	public delegate void TouchItem(ResourceListItemData data);
	public event TouchItem evTouchItem;
	
	public class ResourceListItemData
	{
		private string _no;
		public string No {
			get {
				return _no;
			}
		}
		private string _key;
		public string Key {
			get {
				return _key;
			}
		}
		private string _name;
		public string Name {
			get {
				return _name;
			}
		}
		private string _size;
		public string Size {
			get {
				return _size;
			}
		}
		private string _dirName;
		public string DirName {
			get {
				return _dirName;
			}
		}
		private SsAnimation _anim;
		public SsAnimation Anim {
			get {
				return _anim;
			}
		}
		private Texture _tex;
		public Texture Tex {
			get {
				return _tex;
			}
		}
		/// <summary>
		/// Both public Init overloads pass through here, each leaving the other resource null.
		/// </summary>
		private void Init(int no, string key, string name, string size, string dirName, SsAnimation anim, Texture tex)
		{
			_no = no.ToString();
			_key = key;
			_name = name;
			_size = size;
			_dirName = dirName;
			_anim = anim;
			_tex = tex;
		}

		public void Init(int no, string key, SsAnimation anim)
		{
			// Animation rows show no size text and no directory name.
			var name = anim.name;
			var size = string.Empty;
			var dirName = string.Empty;
			Init(no, key, name, size, dirName, anim, null);
		}

		public void Init(int no, string key, Texture tex)
		{
			var name = tex.name;
			// A 512 × 256 texture gives "w,h : 512, 256".
			var size = "w,h : " + tex.width + ", " + tex.height;
			var dirName = string.Empty;
			Init(no, key, name, size, dirName, null, tex);
		}
	}


	[SerializeField]
	private UILabel _labelNo;
	[SerializeField]
	private UILabel _labelTitle;
	[SerializeField]
	private UILabel _labelSize;
	[SerializeField]
	private UILabel _labelDirName;

	[SerializeField]
	private SsSprite _sprite;
	[SerializeField]
	private UITexture _texture;

	private ResourceListItemData _data;

	private void Start()
	{
		if (_data != null) {
			if (_data.Anim != null) {
				var render = _sprite.GetComponent<UIUnityRenderer>();
				_sprite.Animation = _data.Anim;
				if (render != null) {
					render.resetDrawCall();
				}
			} else {
				_sprite.gameObject.SetActive (false);
			}
			if (_data.Tex != null) {
				_texture.mainTexture = _data.Tex;
				// Keeps the texture's aspect at the row's fixed height. A height of 100 with a 512
				// × 256 texture gives a width of 200, truncated to whole pixels.
				_texture.width = (int)(_texture.height * ((float)_data.Tex.width / (float)_data.Tex.height));
			} else {
				_texture.gameObject.SetActive (false);
			}

			_labelNo.text = _data.No;
			_labelTitle.text = "key:" + _data.Key;
			_labelSize.text = _data.Size;
			_labelDirName.text = _data.DirName;
		}
	}

	public void Init(ResourceListItemData data)
	{
		_data = data;
	}
	
	private void OnClick()
	{
		if (evTouchItem != null && _data != null) {
			evTouchItem(_data);
		}
	}
}
