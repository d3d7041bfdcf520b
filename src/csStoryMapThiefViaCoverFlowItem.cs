/*
 * Shows one stage card in the cover flow and manages its thumbnail by position. The controller
 * sets index and stage data once, then assigns a position status every frame. SetPositionStatus
 * reacts only to changes, setting draw depth and visibility. Update fades the play button in,
 * delays and then loads the thumbnail when the card is near the centre, and frees the thumbnail
 * when the card is far away. A card in the Other state resets once and then disables itself until
 * the controller re-enables it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class csStoryMapThiefViaCoverFlowItem : MonoBehaviour
{
	public int index { get; set; }
	
	public UIWidget _widget;
	public GameObject _content;
	public UISprite _spriteBG;
	public UISprite _spriteBGFrame;
	public UITexture _textureThumbnail;
	public csStoryMapThiefPlayBtn _playBtn;
	public GameObject _objNotCompleted;
	public UISprite _spriteLockBg;
	public UISprite _spriteLock;
	public UISprite _spriteNowLoading;

	public float _showDelay = 0.5f;
	public float _waitDuration = 0.4f;
	public float _thumbnailFadeDuration = 0.4f;
	public float _playBtnFadeDuration = 0.2f;

	private bool _isInitCompleted = false;
	private float _loadWait = 0.0f;

	private bool _isLoadCompleted = false;

	private ThiefStageData _stageData = null;
	public ThiefStageData StageData { get { return _stageData; } }

	private bool _isPublic = false;
	
	
	// 表示位置の状態
	public enum PositionStatusTypes{
		/// <summary>
		/// Declaration order matters: SetPositionStatus multiplies the value by 100 to set draw
		/// depth, so later members draw above earlier ones.
		/// </summary>
		None,
		Other,
		Both2,
		Both,
		Center,
	}
	private PositionStatusTypes _positionStatus = PositionStatusTypes.None;

	void Start()
	{
		_widget.alpha = 1f;
	}

	/// <summary>
	/// Shared by all cards, so every eleventh thumbnail released across the whole list triggers an
	/// asset unload and a garbage collection.
	/// </summary>
	private static int releaseTextureCount = 0;

	void Update()
	{
		if (_positionStatus == PositionStatusTypes.Center)
		{
			// With the default duration of 0.2 seconds, alpha rises by 5 per second and reaches
			// full after 0.2 seconds.
			float val = 1f / _playBtnFadeDuration * Time.deltaTime;
			_playBtn.alpha = Mathf.Clamp01(_playBtn.alpha + val);
		}
		else
		{
			_playBtn.alpha = 0f;
		}

		if (_positionStatus == PositionStatusTypes.Other)
		{
			// The reset runs once each time the card enters Other; _isInitCompleted is cleared
			// again when the card leaves that state.
			if (_isInitCompleted)
				return;
				
			_loadWait = 0f;
			if (_textureThumbnail.mainTexture != null)
			{
				releaseTextureCount++;
				if (10 < releaseTextureCount)
				{
					Resources.UnloadUnusedAssets();
					GC.Collect();
					releaseTextureCount = 0;
				}
			}
			_textureThumbnail.mainTexture = null;
			_textureThumbnail.alpha = 0f;
			_spriteNowLoading.gameObject.SetActive(true);
			_spriteNowLoading.alpha = 1f;
			_playBtn.alpha = 0f;

			_isInitCompleted = true;
			_isLoadCompleted = false;

			// Stops per-frame work; the controller turns the card back on when it nears the
			// centre.
			enabled = false;
		}
		else
		{
			if (_isLoadCompleted)
				return;

			_isInitCompleted = false;

			// Waits _waitDuration before loading. At 0.4 seconds, _loadWait grows by 2.5 per
			// second and reaches 1 after 0.4 seconds, so cards scrolled past quickly never load.
			_loadWait = Mathf.Clamp01(_loadWait + (1f/_waitDuration * Time.deltaTime));
			if (_loadWait == 1f)
			{
				if (_textureThumbnail.mainTexture == null)
				{
					string fileName = "THUMB/" + _stageData.Thumbnail;
					_textureThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(fileName);
					_textureThumbnail.alpha = 0f;

					// Stages with None, locked or mission status get the monotone shader and the
					// not-completed marker.
					if (_stageData.Status == ThiefStageData.StageStatus.None || _stageData.Status == ThiefStageData.StageStatus.locked || _stageData.Status == ThiefStageData.StageStatus.mission)
					{
						_textureThumbnail.shader = Shader.Find("EvteNor/Story/Monotone");
						_objNotCompleted.SetActive(true);
					}
					else
					{
						_textureThumbnail.shader = Shader.Find("Unlit/Transparent Colored");
						_objNotCompleted.SetActive(false);
					}
				}
				else if (_textureThumbnail.alpha < 1f)
				{
					// Starting one frame after the texture loads, the thumbnail fades in over
					// _thumbnailFadeDuration while the loading sprite fades out by the same
					// amount.
					_textureThumbnail.alpha = Mathf.Clamp01(_textureThumbnail.alpha + (1f/_thumbnailFadeDuration * Time.deltaTime));
					_spriteNowLoading.alpha = 1f - _textureThumbnail.alpha;
				}
				else
				{
					_isLoadCompleted = true;
				}
			}
		}
	}
	
	public void SetStageData(ThiefStageData stageData, bool isPublic)
	{
		_stageData = stageData;

		_isPublic = isPublic;
		// True only when the season is public and the stage is readable.
		var isLock = _isPublic && stageData.IsCanRead;
		_playBtn.setShowFlag(isLock);
	}

	public void SetPositionStatus(PositionStatusTypes positionStatus)
	{
		if (_positionStatus != positionStatus)
		{
			_positionStatus = positionStatus;
			
			if (_positionStatus == PositionStatusTypes.Center)
			{
				_playBtn.setProgress(_stageData.Progress);
			}

			// Each status owns a band of 100 depths, and the nine widgets take consecutive values;
			// for example, Center (4) uses 400 to 408, which draws above Both at 300 to 308.
			int depth = (int)positionStatus * 100;
			_spriteBG.depth = depth++;
			_spriteNowLoading.depth = depth++;
			_textureThumbnail.depth = depth++;
			_spriteBGFrame.depth = depth++;
			_playBtn._spriteBack.depth = depth++;
			_playBtn._spriteCircle.depth = depth++;
			_playBtn._spritePlay.depth = depth++;
			_spriteLockBg.depth = depth++;
			_spriteLock.depth = depth++;
			
			_widget.alpha = positionStatus != PositionStatusTypes.Other ? 1f : 0f;
			_content.SetActive(positionStatus != PositionStatusTypes.Other);
		}
	}

	public void OnPlayCurrent()
	{
		if (_isPublic == false)
		{
			return;
		}
		
		// The first callback, marked as the error path, still moves into the stage. The OK path
		// subtracts the coin locally and moves a frame later. The last callback reloads the story
		// map without stacking it.
		GameHandlerThief.useCoinForStory(_stageData.NeedCoin
				,_stageData.StageId
				,delegate { GameHandlerThief.moveMainStory(csGameManager.SceneState.STORY_MAP, _stageData.StageId, _stageData.NeedCoin); }//エラー
				,delegate
				{
					C.GM().GameInfo.StatusInfo.subCoinForThief(_stageData.NeedCoin);
					StartCoroutine(delayMoveMainStory(_stageData));
				}//OK
				,delegate
				{
					//NO
				}
				,delegate
				{
					csSceneSwapData swapData = new csSceneSwapData(csGameManager.SceneState.STORY_MAP,(byte)8,(byte)0);
					C.GM().MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, swapData);
				}
				,false);
	}
	
	private IEnumerator delayMoveMainStory(ThiefStageData data)
	{
		// Defers the scene move by one frame after the coin is subtracted.
		yield return null;
		GameHandlerThief.moveMainStory(csGameManager.SceneState.STORY_MAP, data.StageId, data.NeedCoin);
		yield return null;
	}
}
