/*
 * Lists every scene that uses one resource key and previews how that key looks. CreateItems adds a
 * row per scene and draws the first scene's sprite data: IMG sprites go to the character view, and
 * all others go to the background view. Textures and animations are looked up by name through the
 * parent csStoryResourceList. Tapping a row asks for confirmation, then closes this screen and
 * makes the parent jump to that scene's idx.
 */
using System.Collections.Generic;
using UnityEngine;

public class csStoryResourceDetail : csFullSCComponentBase
{
	[SerializeField]
	private UIGrid _grid;
	[SerializeField]
	private csTalkChar _talkChar;
	[SerializeField]
	private csStoryBGImg _storyBgImg;

	private List<SceneData> _sceneList;
	
	private csStoryResourceList _parent;

    public void CreateItems (string key, List<SceneData> sceneList, csStoryResourceList parent)
    {
		_sceneList = sceneList;
		_parent = parent;
		foreach (var sceneData in sceneList) {
			AddItem(key, sceneData);
		}
		// An empty scene list gives no rows and no preview.
		if (0 < sceneList.Count) {
			var sceneData = sceneList [0];
			SceneData.SpriteData spriteData = sceneData.GetSpriteData(key);
			if(spriteData.spriteType == SceneData.SpriteData.SpriteType.IMG)
			{
				drawChar(spriteData, _talkChar);
			}
			else
			{
				drawAniAndTexture(spriteData, _storyBgImg);
			}
		}
	} 
	
	private void AddItem(string key, SceneData data)
	{
		string itemPath = "Prefabs/Story/StoryResourceDetailItem";
		GameObject itemObj = csAssistFunc.LoadResObj(gameObject, itemPath);
		_grid.AddChild(itemObj.transform, false);
		csStoryResourceDetailItem item = itemObj.GetComponent<csStoryResourceDetailItem>();
		item.evTouchItem += evTouchResourceDetailItem;
		item.Init(key, data);
	}
	
	private void evTouchResourceDetailItem(SceneData data)
	{
		// On yes, this screen closes first. JumpToIdx then raises the parent's jump event and
		// closes the list too.
		csPopup.showPopupYESNO(string.Empty, "DEBUG", "Idx " + data.idx + " に移動しますか?", delegate(string key) {
				OnClose();
				_parent.JumpToIdx(data.idx);
			},
			null
		);
	}

	public void OnClose()
	{
		OnBack();
	}

	/// <summary>
	/// 絵を描く（立ち絵）
	/// </summary>
	private void drawChar(SceneData.SpriteData data, csTalkChar imgChar)
	{
		if (imgChar == null) {
			return;
		}
		if (data == null) {
			return;
		}

		// ZMG is a still image, and ANI is one animation with optional rear and front layers. Any
		// other file type builds the character from separate eye and mouth animations.
		if (data.fileType == SceneData.SpriteData.FileType.ZMG) {

			// Hides the other character parts so only the still image, set as the rear texture,
			// remains.
			imgChar.hideObjs ();
			
			var tex = _parent.getTexDatas(data.filename);
			imgChar.showAnimationRearTex (tex, data.shader);
			
			imgChar.showTexture ();
			
		} else if (data.fileType == SceneData.SpriteData.FileType.ANI) {
			
			if (!string.IsNullOrEmpty (data.rearImgFilename)) {
				var tex1 = _parent.getTexDatas(data.rearImgFilename);
				imgChar.showAnimationRearTex (tex1, data.shader);
			}
			var anim = _parent.getAnimDatas(data.Fullname);
			// Plays the animation using the data's count.
			imgChar.showAnimationE (anim, data.cnt, true, data.shader);
			if (!string.IsNullOrEmpty (data.frontImgFilename)) {
				var tex2 = _parent.getTexDatas(data.frontImgFilename);
				imgChar.showAnimationFrontTex (tex2, data.shader);
			}
			
		} else {
			
			// In this branch each missing layer is explicitly hidden, so parts from an earlier
			// preview do not linger.
			if (!string.IsNullOrEmpty (data.rearImgFilename)) {
				var tex1 = _parent.getTexDatas(data.rearImgFilename);
				imgChar.showAnimationRearTex (tex1, data.shader);
			} else {
				imgChar.hideAnimationRearTex ();
			}

			// Eye and mouth animations are positioned by an offset looked up from the pose name.
			imgChar.setTransformAnimations (GM.StrMgr.EyeOffset.getOffset (data.imgPoseName));
			var animEye = _parent.getAnimDatas(data.Fullname);
			var animMouth = _parent.getAnimDatas(data.FullnameMouse);
			if (animEye != null) {
				imgChar.showAnimationE (animEye, 0, false, data.shader, false);
				imgChar.AniSpriteE.Play ();
			} else {
				imgChar.hideAnimationEye ();
			}
			if (animMouth != null) {
				imgChar.showAnimationM (animMouth, false, data.shader, false);
				// 口パクの有無などでパクフレームの最初の値が違うので、最初も一つ一つ設定して排除しておく
				float toStart = 0.0f;
				imgChar.DefaultMouthFrame = toStart;
				imgChar.setAnimationFrameM (toStart);
				imgChar.AniSpriteM.Play ();
			} else {
				imgChar.hideAnimationMouth ();
			}
			
			if (!string.IsNullOrEmpty (data.frontImgFilename)) {
				var tex2 = _parent.getTexDatas(data.frontImgFilename);
				imgChar.showAnimationFrontTex (tex2, data.shader);
			} else {
				imgChar.hideAnimationFrontTex ();
			}
		}
		
		// Runs after every branch, so all three kinds of character fade in the same way.
		imgChar.playFadeAnimation (false);
	}
	
	/// <summary>
	/// 絵と動画を描く（BG）
	/// </summary>
	private void drawAniAndTexture(SceneData.SpriteData data, csStoryBGImg img)
	{
		if (data == null) {
			return;
		}

		// Only still images resize the texture, truncating the stored size to whole pixels.
		if(data.fileType == SceneData.SpriteData.FileType.ZMG)
		{
			img.Tex.width = (int)data.size.x;
			img.Tex.height = (int)data.size.y;
		}
		if (data.fileType == SceneData.SpriteData.FileType.ZMG) {
			img.setTexture(_parent.getTexDatas(data.filename), data.shader);
			// A hidden background fades in through its show animation; otherwise, or for
			// non-background sprites, the image appears at once.
			if (img.IsHide && data.spriteType == SceneData.SpriteData.SpriteType.BG) {
				img.showAnimationTexture();
			} else {
				img.showTexture();
			}
		} else {
			var aniSprite = img.AniSprite;
			var anim = _parent.getAnimDatas(data.Fullname);
			if (anim != null) {
				var render = aniSprite.GetComponent<UIUnityRenderer>();
				aniSprite.Animation = anim;
				aniSprite.PlayCount = 0; // ループ設定
				aniSprite.enabled = true;
				aniSprite.gameObject.SetActive(true);
				// Resets the renderer's draw call after swapping in the new animation.
				if (render != null) {
					render.resetDrawCall();
				}
				if (img.IsHide && data.spriteType == SceneData.SpriteData.SpriteType.BG) {
					img.showAnimationAniSprite();
				} else {
					img.showAniSprite();
				}
			} else {
				// A missing animation shows nothing and is logged only when the story debug flag
				// is on.
				if (C.IsShowStoryDataManagerDebugLog) { MyDebug.Log("No SsAnimation = " + data.Org); }
			}
		}
	}
}
