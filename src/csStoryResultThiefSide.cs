/*
 * Result screen for a cleared side stage. Start plays the SideClear animation, and OnNext moves to
 * the story map without stacking the current scene.
 */
using UnityEngine;

// Project/Thief/Scene/StageResult/StoryResult_Thief_Side
public class csStoryResultThiefSide : csStoryResultBase
{
	[SerializeField]
	private Animation						_anim;

	private csStoryResultSwapData.Thief	_data = null;

	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	protected override void Start()
	{
		base.Start();

		this._anim.clip = this._anim.GetClip("SideClear");
		this._anim.Play();
	}

	public override void Init(csStoryResultSwapData data)
	{
		base.Init(data);

		this._data = data.ThiefData;
	}
	
	// 次のストーリーに行く
	public void OnNext()
	{
		// Swap data holds scene NONE and the mode bytes 7 and 0 as written. The stage data from
		// Init is not passed on.
		csSceneSwapData swapDat = new global::csSceneSwapData(csGameManager.SceneState.NONE,
		                                                      (byte)7, // モード
		                                                      (byte)0
		                                                      );

		// ストーリーへ
		GM.MoveSceneNoStack(global::csGameManager.SceneState.STORY_MAP, swapDat);
	}

}
