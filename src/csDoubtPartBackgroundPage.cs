/*
 * Sets the background alpha for the opening sequence and for the action moment. PlayOpening steps
 * the background from its default alpha toward its last alpha as progress rises, and
 * PlayDoubtPartAction tweens it from the texture default up to fully opaque.
 */
using UnityEngine;
using System.Collections.Generic;

public class csDoubtPartBackgroundPage : MonoBehaviour {

	[SerializeField]		UITexture									_textureBG;		
	[SerializeField]		UITexture									_textureFloor;
	[SerializeField]		List<UISprite>								_spriteFlowerList;
	
	public float		_textureAlphaDefualt = 0.8f;	
	public float		_bgAlphaDefault = 0.4f;
	public float		_bgAlphaLast = 1.0f;
	
	public void PlayOpening(int totalNumber,int currentNumber)
	{
		// Lerp by progress: with total 5 and current 2 this is 0.4 + 0.6 * 0.4 = 0.64.
		float a = Mathf.Clamp01(_bgAlphaDefault + (_bgAlphaLast - _bgAlphaDefault) * ((float)currentNumber / (float)totalNumber));		
		_textureBG.alpha = a;
	}
	
	public void PlayDoubtPartAction()
	{
		foreach (UISprite spr in _spriteFlowerList) {
			spr.color = Color.white;			
		}
			
		_textureFloor.alpha = 0;
		
		// Snaps the background to its start alpha at once, so nothing shows the old alpha before
		// the tween's first update.
		evPlayDoubtPartActionUpdate(0);
		
		iTweenManager.PlayWithHashTable(0,1,0.4f,0f,
			"evPlayDoubtPartActionUpdate",iTween.EaseType.easeInQuad.ToString(),iTween.LoopType.none,		
			this.gameObject,"evPlayDoubtPartActionEnd",this.gameObject);
	}
	

	void evPlayDoubtPartActionUpdate(float v)
	{
		// Runs from 0.8 at v=0 to 1 at v=1, so 0.9 at v=0.5.
		float a = Mathf.Clamp01(_textureAlphaDefualt + (1 - _textureAlphaDefualt) * v);
		_textureBG.alpha = a;
	}
	
	void evPlayDoubtPartActionEnd()
	{
	}	
}
