/*
 * One monologue background texture that fades in and out. Awake adds a csColorUpdater that starts
 * at alpha 0. setBG swaps in the texture named by the data when it loads. A hidden background
 * fades from 0 to 1 over 0.5 s, while a visible one jumps to alpha 1. A missing texture is logged
 * and hidden at once. Data marked as none fades out and then clears the texture in
 * completeHideUpdate. Null data, or an empty filename that is not none, leaves the background as
 * it is.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class csStoryMonologBG : MonoBehaviour
{
	const string kANIMATION_NAME = "csMonoBGImg";
	
	private UITexture _tex;
	private csColorUpdater _color;
	
	private bool _isShowing;
	
	private void Awake()
	{
		_tex = gameObject.GetComponent<UITexture>();
		_color = gameObject.AddComponent<csColorUpdater>();
		_color.a = 0f;
	}
	
	public void setBG(SceneData.SpriteData data, csStoryDataManager dataManager)
	{
		if (data != null)
		{
			if (!string.IsNullOrEmpty(data.filename))
			{
				Texture tex = dataManager.getTexDatas(data.filename);
				
				if (tex != null)
				{
					if (!_isShowing)
					{
						_color.a = 0f;
					}
					
					_tex.mainTexture = tex;
					
					// Stopping the running tween means an earlier fade-out cannot finish later and
					// clear the texture that was just set.
					iTween.Stop(gameObject);
					
					if (!_isShowing)
					{
						iTweenManager.PlayWithHashTable(kANIMATION_NAME,
							0f, // from 
							1f, // to
							0.5f, // time
							"updateAlpha", // event name (OnUpdateAlpha)
							"linear", // ease type
							gameObject); // to object
					}
					else
					{
						_color.a = 1f;
					}
					
					_isShowing = true;
				}
				else
				{
					MyDebug.Log("MONOLOG NOTFOUND BG TEXTURE = " + data.filename);
					
					_isShowing = false;
					_color.a = 0f;
				}
			}
			else if (data.isNone())
			{
				iTween.Stop(gameObject);
				
				iTweenManager.PlayWithHashTable(kANIMATION_NAME,
					1f, // from 
					0f, // to
					0.5f, // time
					"updateAlpha", // event name (OnUpdateAlpha)
					"linear", // ease type
					gameObject, // to object
					"completeHideUpdate",
					gameObject
					);
			}
		}
	}
	
	private void completeHideUpdate()
	{
		_isShowing = false;
		_tex.mainTexture = null;
	}
}
