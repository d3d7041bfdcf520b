/*
 * An NGUI widget that draws emoji sprites from an atlas as quads, at vertex positions supplied
 * from outside rather than derived from its own rectangle. getEmojiStrLength tests whether an
 * emotion key starts at a given position in a string. addVerts resolves a key to a sprite name
 * through the emotion table under C.GM().StrMgr and stores that name with its vertices; clearVerts
 * empties what was stored. OnFill then looks up each stored sprite and lets SimpleFill append one
 * quad per entry.
 */
using UnityEngine;

public class csEmotionWithLabel : UIWidget
{
	
	[SerializeField][HideInInspector] UIAtlas mAtlas;
	bool mSpriteSet = false;
	[HideInInspector][SerializeField] string mSpriteName;
	protected UISpriteData mSprite;
	protected Rect mInnerUV = new Rect();
	protected Rect mOuterUV = new Rect();
	
	/// <summary>
	/// Entry i of myverts holds the vertices for the sprite named at entry i of myname; mycols is
	/// only cleared, never filled.
	/// </summary>
	BetterList<BetterList<Vector3>> myverts = new BetterList<BetterList<Vector3>>();
	BetterList<BetterList<Color32>> mycols = new BetterList<BetterList<Color32>>();
	BetterList<string> myname = new BetterList<string>();
	
	public override Material material
	{
		get { return (mAtlas != null ? mAtlas.spriteMaterial : null); }
	}
	
	public string spriteName
	{
		get
		{
			return mSpriteName;
		}
		set
		{
			// An empty value clears the name and the cached sprite, and a value equal to the
			// current name does nothing, so mChanged is raised only on a real change.
			if (string.IsNullOrEmpty(value))
			{
				if (string.IsNullOrEmpty(mSpriteName)) return;
				mSpriteName = "";
				mSprite = null;
				mChanged = true;
				mSpriteSet = false;
			}
			else if (mSpriteName != value)
			{
				mSpriteName = value;
				mSprite = null;
				mChanged = true;
				mSpriteSet = false;
			}
		}
	}

	public UIAtlas atlas
	{
		get
		{
			return mAtlas;
		}
		set
		{
			if (mAtlas != value)
			{
				RemoveFromPanel();
				mAtlas = value;
				mSpriteSet = false;
				mSprite = null;
				
				// Automatically choose the first sprite
				if (string.IsNullOrEmpty(mSpriteName) && mAtlas != null && mAtlas.spriteList.Count > 0)
				{
					SetAtlasSprite(mAtlas.spriteList[0]);
					mSpriteName = mSprite.name;
				}
				
				// Re-link the sprite name
				if (!string.IsNullOrEmpty(mSpriteName))
				{
					// Clearing the name first makes the spriteName setter see a change, so it
					// drops the cached sprite and marks the widget changed.
					string sprite = mSpriteName;
					mSpriteName = "";
					spriteName = sprite;
					MarkAsChanged();
				}
			}
		}
	}
	
	public UISpriteData GetAtlasSprite()
	{
		if (!mSpriteSet) mSprite = null;
		
		if (mSprite == null && mAtlas != null)
		{
			// When a name is set but the atlas lacks it, this returns null instead of falling back
			// to the first sprite; that fallback applies only when there is no name.
			if (!string.IsNullOrEmpty(mSpriteName))
			{
				UISpriteData sp = mAtlas.GetSprite(mSpriteName);
				if ( sp == null) return null;
				SetAtlasSprite(sp);
			}
			
			if (mSprite == null && mAtlas.spriteList.Count > 0)
			{
				UISpriteData sp = mAtlas.spriteList[0];
				if ( sp == null) return null;
				SetAtlasSprite(sp);
				
				if (mSprite == null)
				{
					Debug.LogError(mAtlas.name + " seems to have a null sprite!");
					return null;
				}
				mSpriteName = mSprite.name;
			}
		}
		return mSprite;
	}
	
	public override Vector4 drawingDimensions
	{
		get
		{
			Vector2 offset = pivotOffset;
			
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			
			if (GetAtlasSprite() != null)
			{
				int padLeft   = mSprite.paddingLeft;
				int padBottom = mSprite.paddingBottom;
				int padRight  = mSprite.paddingRight;
				int padTop    = mSprite.paddingTop;
				
				int w = mSprite.width + padLeft + padRight;
				int h = mSprite.height + padBottom + padTop;
				
				float px = 1f;
				float py = 1f;
				
				if (w > 0 && h > 0 )
				{
					// An odd total adds one pixel of right or top padding. A 30-pixel sprite with
					// padding 1 left and 2 right gives w = 33, padRight becomes 3, and each pixel
					// spans 100/33 units of a 100-wide widget.
					if ((w & 1) != 0) ++padRight;
					if ((h & 1) != 0) ++padTop;
					
					px = 1f / w * mWidth;
					py = 1f / h * mHeight;
				}
				x0 += padLeft * px;
				x1 -= padRight * px;
				y0 += padBottom * py;
				y1 -= padTop * py;
			}
			
			Vector4 br = (mAtlas != null) ? border * mAtlas.pixelSize : Vector4.zero;
			float bl = br.x + br.z;
			float bt = br.y + br.w;
			
			// Each edge is placed by the mDrawRegion fractions between the padded edge and the
			// point one border width from the opposite edge; a region of (0, 0, 1, 1) returns the
			// padded rectangle unchanged.
			float cx0 = Mathf.Lerp(x0, x1 - bl, mDrawRegion.x);
			float cy0 = Mathf.Lerp(y0, y1 - bt, mDrawRegion.y);
			float cx1 = Mathf.Lerp(x0 + bl, x1, mDrawRegion.z);
			float cy1 = Mathf.Lerp(y0 + bt, y1, mDrawRegion.w);
			
			return new Vector4(cx0, cy0, cx1, cy1);
		}
	}
	protected virtual Vector4 drawingUVs
	{
		get
		{
			return new Vector4(mOuterUV.xMin, mOuterUV.yMin, mOuterUV.xMax, mOuterUV.yMax);
		}
	}

		// 文字列の中に絵文字があるかを取得
	public string getEmojiStrLength( string text, int offset )
	{
		// Returns the first key, in getEmotionKeys order, that matches the text starting at
		// offset, or null. With text "abXYz", offset 2 and key "XY", three characters remain, both
		// compare equal, and "XY" is returned.
		int textLength = text.Length - offset;

		if( C.GM() == null
		   || C.GM().StrMgr == null
		   || C.GM().StrMgr.Emotion == null )
		{
			return null;
		}
		
				// 文字列の絵文字を探索
		string[] Keys = C.GM().StrMgr.Emotion.getEmotionKeys() ;
		int max = Keys.Length ;
		if( max == 0 )
		{
			return null ;
		}
		
		for( int i = 0; i < max; ++i )
		{
			string emotionKey = Keys[i] ;
			int emotionKeyLength = emotionKey.Length ;
			// Skipping keys longer than the remaining text also keeps text[offset + j] within
			// range.
			if( emotionKeyLength == 0
			   || textLength < emotionKeyLength )
			{
				continue ;
			}
			
			bool isEmotion = true ;
			for( int j = 0; j < emotionKeyLength; ++j )
			{
				if( text[offset + j] != emotionKey[j] )
				{
					isEmotion = false ;
					break ;
				}
			}

			if( isEmotion )
			{
				return emotionKey ;
			}
		}
		
		return null ;
	}
	
	protected void SetAtlasSprite(UISpriteData sp)
	{
		mChanged = true;
		mSpriteSet = true;
		
		if (sp != null)
		{
			mSprite = sp;
			mSpriteName = mSprite.name;
		}
		else
		{
			mSpriteName = (mSprite != null) ? mSprite.name : "";
			mSprite = sp;
		}
	}
	
	
	public void clearVerts()
	{
		myverts.Clear() ;
		mycols.Clear() ;
		myname.Clear() ;
	}
	public void addVerts( Vector3[] verts, string emotionKey )
	{
		if( C.GM() == null
		   || C.GM().StrMgr == null
		   || C.GM().StrMgr.Emotion == null )
		{
			return ;
		}

		string emotionName = C.GM().StrMgr.Emotion.getEmotionStr( emotionKey ) ;
		if( string.IsNullOrEmpty( emotionName ) )
		{
			return ;
		}
		
		BetterList <Vector3> temp = new BetterList<Vector3>();
		foreach( Vector3 vec in verts )
		{
			// Each vertex is shifted 50 units left and 50 up. Nothing is stored when the key has
			// no emotion name, so myverts and myname keep the same length.
			temp.Add(new Vector3( vec.x -50f , vec.y +50f, vec.z));
		}
		
		myverts.Add( temp ) ;
		myname.Add ( emotionName ) ;
	}
	
	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		Texture tex = mainTexture;
		
		if ( tex == null) return;
		
		for(int i = 0; i < myname.size; i++)
		{
			string emoji = myname[i];
			// The name and sprite are set directly rather than through SetAtlasSprite, so drawing
			// does not touch mSpriteSet or mChanged.
			mSpriteName = emoji;
			
			mSprite = atlas.GetSprite(mSpriteName);
			if (mSprite == null) continue;
			
			mOuterUV.Set(mSprite.x, mSprite.y, mSprite.width, mSprite.height);
			mInnerUV.Set(mSprite.x + mSprite.borderLeft, mSprite.y + mSprite.borderTop,
			             mSprite.width - mSprite.borderLeft - mSprite.borderRight,
			             mSprite.height - mSprite.borderBottom - mSprite.borderTop);
			
			// The rectangles start in atlas pixels and are converted to 0..1 texture coordinates
			// using the texture size.
			mOuterUV = NGUIMath.ConvertToTexCoords(mOuterUV, tex.width, tex.height);
			mInnerUV = NGUIMath.ConvertToTexCoords(mInnerUV, tex.width, tex.height);
			SimpleFill(i, verts, uvs, cols);
		}
	}
	
	protected void SimpleFill(int i, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		
		Vector4 dr = drawingDimensions;
		Vector4 uv = drawingUVs;
		
		// Each stored entry is expected to hold four vertices, matching the four UVs and four
		// colours added below, so that NGUI's buffers stay the same length.
		foreach( Vector3 v in myverts[i] )
		{
			verts.Add(v);
		}
		
		uvs.Add(new Vector2(uv.x, uv.y));
		uvs.Add(new Vector2(uv.x, uv.w));
		uvs.Add(new Vector2(uv.z, uv.w));
		uvs.Add(new Vector2(uv.z, uv.y));
		
		// This is the widget colour with alpha replaced by finalAlpha, premultiplied when the
		// atlas uses premultiplied alpha.
		Color col = color;
		col.a = finalAlpha;
		Color32 col32 = atlas.premultipliedAlpha ? NGUITools.ApplyPMA(col) : col;
		cols.Add(col32);
		cols.Add(col32);
		cols.Add(col32);
		cols.Add(col32);
	}
}
