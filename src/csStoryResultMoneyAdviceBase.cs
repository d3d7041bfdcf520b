/*
 * Shows a money advice scene. Init keeps the MoneyData, and Start places and types the advice
 * text, loads both images from STEND and reveals the button once typing finishes. The button
 * builds ready-story swap data from CurrentStoryInfo plus the copied clear info, then moves to
 * READY_STORY without stacking. BuyCoin events are subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;

public class csStoryResultMoneyAdviceBase : csStoryResultBase
{
	[SerializeField]
	protected UITexture _texAdvice = null;
	[SerializeField]
	protected UITexture _texAdviceBG = null;
	
	[SerializeField]
	protected GameObject _objBtn = null;
	
	[SerializeField]
	protected TypeEffect _typeEffect = null;
	
	
	protected csStoryResultSwapData.Money _data = null;
	
	
	
	protected override void Awake ()
	{
		base.Awake();
		
		// The button stays hidden until the typing effect reports that it has finished.
		_objBtn.SetActive(false);
		
		_typeEffect.charsPerSecond = 30;
	}
	
	protected override void Start ()
	{
		base.Start ();
		
		// Without data from Init nothing is typed, and the finish handler that shows the button is
		// never attached.
		if( _data != null )
		{
			csAssistFunc.LocalTransformSetXAndY( _typeEffect.transform, _data.ContentPosX, _data.ContentPosY);
			_typeEffect.SetText(_data.ContentAdvice);
			_typeEffect.evFinishTypeEffect += ()=>{
				_objBtn.SetActive(true);		
			};
			
			_texAdvice.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile( "STEND/" + _data.ImgAdvice );
			_texAdviceBG.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile( "STEND/" + _data.ImgAdviceBG );
			
			csAssistFunc.LocalTransformSetXAndY( _texAdvice.transform, _data.ImagePosX, _data.ImagePosY);
			
			_texAdvice.MakePixelPerfect();
			_texAdviceBG.MakePixelPerfect();
			
			
			
		}
		
		
		GM.BuyCoin.evClose += evBuyClose;
		GM.BuyCoin.evCompleteBuyPop += evBuyComplete;
	}
	
	void OnDestroy()
	{
		GM.BuyCoin.evClose -= evBuyClose;
		GM.BuyCoin.evCompleteBuyPop -= evBuyComplete;
	}
	
	
	public override void Init( csStoryResultSwapData data )
	{
		_data = data.MoneyData;
	}
	
	public void OnNextProc()
	{
		moveNextScene();
	}
	
	
	// next
	private void moveNextScene()
	{
		// The story fields are read from CurrentStoryInfo at click time, not from the MoneyData
		// given to Init.
		var swapData = new csReadyStorySwapData(csGameManager.SceneState.TOPPAGE, 1, 0);
		var storyInfo = GM.GameInfo.CurrentStoryInfo;
		
		swapData.MoneyData.setData( 
				   storyInfo.SceMasterId,
				   storyInfo.NeedHPTicket,
				   storyInfo.StageTitle,
				   storyInfo.StageSubTitle,
				   storyInfo.SceneSubTitle,
				   storyInfo.SceneThumbnail,
				   storyInfo.SceneThumbnailUrl,
				   storyInfo.SceneThumbnailVer
		);
		
		swapData.MoneyData.ClearInfoData.copyData( _data.ClearInfoData );
		
		GM.MoveSceneNoStack(csGameManager.SceneState.READY_STORY, swapData);
		
	}
	
	private void evBuyClose()
	{
		
	}

	private void evBuyComplete()
	{
		
	}
}
