/*
 * Shows one texture as a staff-roll item. The nested info class parses the parameter string into a
 * texture, a size, a tint and a fade flag. The component creates that info in Awake and pushes it
 * to its UITexture through SetImage. On each UpdateFrame it runs the shared motion and fade step
 * first, then copies depth, size and alpha onto the texture.
 */
using UnityEngine;
using System;

public class csStaffRollImage : csStaffRollObject
{
	public class csStaffRollImageInfo : csStaffRollBase
	{
		/// <summary>
		/// A value of -1 marks a size that was not given; Init replaces it with the texture size
		/// only when both width and height are still -1.
		/// </summary>
		private float _width = -1;
		private float _height = -1;
		private bool _isFade = true;
		private Color _imageColor = Color.black;
		private Texture2D _mainTexture = null;

		public Texture2D MainTexture { get { return _mainTexture; } }
		public float Width { get { return _width; } }
		public float Height { get { return _height; } }
		public bool IsFade { get { return _isFade; } }
		public Color ImageColor { get { return _imageColor; } }

		/// <summary>
		/// A non-null info of another type makes the cast throw InvalidCastException; a null info
		/// leaves these image fields unchanged while the base resets the kind.
		/// </summary>
		public override void Copy(csStaffRollBase info)
		{
			base.Copy(info);
			csStaffRollImageInfo imageInfo = (csStaffRollImageInfo)info;
			if(imageInfo != null)
			{
				_imageColor = imageInfo.ImageColor;
				_mainTexture = imageInfo.MainTexture;
				_width = imageInfo.Width;
				_height = imageInfo.Height;
				_isFade = imageInfo.IsFade;
			}
		}

		public override void Init(float startFrame, string nnnname, float delay, float duration, Vector2 startPos, Vector2 vec, Vector2 startScale, Vector2 endScale, float startRotation, float endRotation, int depth, StaffRollTypeKind staffRollType, string parameters)
		{
			base.Init(startFrame, nnnname, delay, duration, startPos, vec, startScale, endScale, startRotation, endRotation, depth, staffRollType, parameters);

			// Empty parameters leave the image fields at their previous values.
			if(!string.IsNullOrEmpty(parameters))
			{
				string root = string.Empty;
				string mainTextureName = string.Empty;
				float width = -1;
				float height = -1;
				float r = 1;
				float g = 1;
				float b = 1;
				bool isFade = true;

				// Parameters form a flat colon-separated key:value list, so
				// "root:dir:main_texture:img:r:0.5" sets root, main_texture and r. A trailing key
				// with no value is ignored, unknown keys are skipped, and values cannot contain
				// colons.
				string[] parameter = parameters.Split(':');
				for(int i = 0; i < parameter.Length - 1; i += 2)
				{
					string key = parameter[i];
					string val = parameter[i + 1];
					switch(key)
					{
						case "root":
							// The slash is added here, so the loaded path becomes root, a slash,
							// then the texture name.
							root = val + "/";
							break;

						case "main_texture":
							mainTextureName = val;
							break;
						
						case "width":
							width = csAssistFunc.ToFloat(val);
							break;

						case "height":
							height = csAssistFunc.ToFloat(val);
							break;

						case "r":
							r = csAssistFunc.ToFloat(val);
							break;

						case "g":
							g = csAssistFunc.ToFloat(val);
							break;

						case "b":
							b = csAssistFunc.ToFloat(val);
							break;

						case "is_fade":
							// Only the exact value "0" turns fading off; any other value keeps it
							// on.
							isFade = !val.Equals("0");
							break;
					}
				}

				// A texture that is already assigned is kept and nothing is loaded; the name is
				// used only when no texture is set yet.
				Texture2D tex = _mainTexture;
				if(_mainTexture == null && !string.IsNullOrEmpty(mainTextureName))
				{
					if(string.IsNullOrEmpty(root))
					{
						// Without a root key, the texture is looked up under the STAFFROLL folder.
						root = "STAFFROLL/";
					}
					tex = ResourcesLoadFromLocal.loadTexFromDocZmgFile(root + mainTextureName);
				}
				// Both sizes must be unset: giving only width 200 leaves height at -1.
				if(tex != null && width == -1 && height == -1)
				{
					width = tex.width;
					height = tex.height;
				}
				// Colour alpha is fixed at 1 here and the tint defaults to white; per-frame fading
				// is applied separately in UpdateFrame.
				SetImage(tex, width, height, new Color(r, g, b, 1f), isFade);
			}
		}

		public void SetImage(Texture2D mainTexture, float width, float height, Color imageColor, bool isFade)
		{
			_imageColor = imageColor;
			_mainTexture = mainTexture;
			_width = width;
			_height = height;
			_isFade = isFade;
		}
	}

	public static string kKEY_PREFABS_NAME = "StaffRollImage";

	[SerializeField]
	private UITexture _imageTexture = null;

	public UITexture ImageTexture { get { return _imageTexture; } }

	/// <summary>
	/// Creating the info here ensures StaffRollData exists before Copy, Init or SetImage read it.
	/// </summary>
	void Awake()
	{
		StaffRollData = new csStaffRollImageInfo();
	}

	public override void Copy(csStaffRollBase info)
	{
		base.Copy(info);
		SetImage((csStaffRollImageInfo)info);
	}

	/// <summary>
	/// Reapplies only when info is null or its name differs from the stored one, so the same entry
	/// applied again keeps the texture already shown. A null info resets the data to defaults and
	/// clears the image to size 0.
	/// </summary>
	public override void Init(csStaffRollBase info)
	{
		// データがあっても名称が違うなら差し替える.
		csStaffRollImageInfo imageInfo = StaffRollData as csStaffRollImageInfo;
		if(info == null || imageInfo != null && !info.Name.Equals(imageInfo.Name))
		{
			base.Init(info);
			SetImage((csStaffRollImageInfo)info);
		}
	}

	public void SetImage(Texture2D mainTexture, float width, float height, Color imageColor, bool isFade)
	{
		csStaffRollImageInfo imageInfo = StaffRollData as csStaffRollImageInfo;
		imageInfo.SetImage(mainTexture, width, height, imageColor, isFade);
		// The widget receives only non-null textures, so passing null keeps the previous texture
		// on screen.
		if(mainTexture != null && _imageTexture.mainTexture != mainTexture)
		{
			_imageTexture.mainTexture = mainTexture;
		}
	}

    public void SetImage(csStaffRollImageInfo info)
    {
        if (info == null)
        {
            SetImage(null, 0f, 0f, Color.black, true);
        }
        else
        {
            SetImage(info.MainTexture, info.Width, info.Height, info.ImageColor, info.IsFade);
        }
    }

	public override void UpdateFrame(float f)
	{
		base.UpdateFrame(f);

		csStaffRollImageInfo imageInfo = StaffRollData as csStaffRollImageInfo;

		_imageTexture.depth = imageInfo.Depth;
		_imageTexture.width = (int)imageInfo.Width;
		_imageTexture.height = (int)imageInfo.Height;
		// Fading images follow BaseAlpha every frame; non-fading images are forced to full
		// opacity.
		if(imageInfo.IsFade)
		{
			_imageTexture.alpha = BaseAlpha;
		}
		else if(_imageTexture.alpha != 1f)
		{
			_imageTexture.alpha = 1f;
		}
	}
}
