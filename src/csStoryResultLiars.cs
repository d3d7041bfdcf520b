/*
 * Base for liar selection views. Start calls the virtual sendGetLiarSelection, which is empty
 * here. A subclass that has the data calls FinishLoad, which stores the lists in GM.SwapData,
 * fills portraits and plays the opening animation. Hint and select buttons map to zero-based
 * indexes through virtual hooks. Prev and Reminisce store a target and play LiarsOP in reverse,
 * and the animation event methods are left to subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

public class csStoryResultLiars : csStoryResultBase
{
	//----------------------------------------------------------
	//##########################################################
	//----------------------------------------------------------
	[SerializeField] private UITexture[]    _texCharImg  = null;
	[SerializeField] private Animation		_animOP		 = null;
	
	//----------------------------------------------------------
	//##########################################################
	//----------------------------------------------------------
	
	private const string kANIKEY_OP			= "LiarsOP";
	private const string kANIKEY_ED			= "LiarsED";
	
	protected NextSceneType	_nextScene			= NextSceneType.None;
	
	/// <summary>
	/// Kept from Init for subclasses.
	/// </summary>
	protected csStoryResultSwapData _data		= null;
	
	
	//----------------------------------------------------------
	//##########################################################
	//----------------------------------------------------------
	
	protected override void Start()
	{
		base.Start();
		
		sendGetLiarSelection();
	}

	public override void Init( csStoryResultSwapData data )
	{
		base.Init( data );
		_data = data;
	}

	//----------------------------------------------------------
	// Common
	
	protected void FinishLoad( string liarId, List<csStoryResultLiarInfo> liarList, List<csStoryResultSpeechInfo> speechList )
	{
		// GM.SwapData must be a csStoryResultSwapData. Otherwise the as cast yields null and
		// setLiarList throws a NullReferenceException.
		csStoryResultSwapData data = GM.SwapData as csStoryResultSwapData;
		
		data.setLiarList( liarId, liarList, speechList );
		
		// Stops at the shorter of the two. For example, 4 liars with 6 textures fill the first 4,
		// and 8 liars fill all 6.
		for( int i = 0; i < liarList.Count && i < _texCharImg.Length; i++ )
		{
			_texCharImg[i].mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile( "THUMB/" + liarList[i].ThumbChar );
		}
		
		// The null check lets a view without an opening animation still finish loading.
		if( _animOP != null )
			_animOP.Play();
	}
	
	private void PlayAnimation( string aniKey, bool isReverse )
	{
		// A reverse play starts at the clip's end and runs at 1.8 times speed; a forward play
		// starts at 0 at normal speed.
		_animOP[ aniKey ].speed		= isReverse ? -1.8f : 1f;
		_animOP[ aniKey ].time			= isReverse ? _animOP[ aniKey ].length : 0f;
		_animOP.Play();
	}
	
	protected bool IsPlaying()
	{
		return _animOP.isPlaying;
	}
	
	protected virtual void sendGetLiarSelection(){}
	
	//----------------------------------------------------------
	// Designer Event
	
	public void OnPrev()
	{
		if( IsPlaying() )
			return;
		
		_nextScene = NextSceneType.Prev;
		PlayAnimation(kANIKEY_OP,true);
	}
	
	public void OnInvestigateFile()
	{
		if( IsPlaying() )
			return;
	}
	
	public void OnReminisce()
	{
		if( IsPlaying() )
			return;
		
		_nextScene = NextSceneType.Reminisce;
		PlayAnimation(kANIKEY_OP,true);
	}
	
	protected virtual void OnHint( int idx ){}
	
	/// <summary>
	/// Buttons 01 to 06 pass indexes 0 to 5.
	/// </summary>
	public void OnHint01(){ OnHint(0); }
	public void OnHint02(){ OnHint(1); }
	public void OnHint03(){ OnHint(2); }
	public void OnHint04(){ OnHint(3); }
	public void OnHint05(){ OnHint(4); }
	public void OnHint06(){ OnHint(5); }
	
	protected virtual void OnSelectLiar( int idx ){}
	
	public void OnSelect01(){ OnSelectLiar(0); }
	public void OnSelect02(){ OnSelectLiar(1); }
	public void OnSelect03(){ OnSelectLiar(2); }
	public void OnSelect04(){ OnSelectLiar(3); }
	public void OnSelect05(){ OnSelectLiar(4); }
	public void OnSelect06(){ OnSelectLiar(5); }
	
	//----------------------------------------------------------
	
	public virtual void evStartAnimation() {}
	
	public virtual void evEndAnimation() {}
	
	protected enum NextSceneType
	{
		None,
		Prev,
		Reminisce,
		Speeches
	}
}
