/*
 * Base top page that drives the tap-to-start prompt. In sample story test mode, Start skips the
 * page and loads story play number 0 directly. Showing the prompt enables its button and starts a
 * tween on the panel; a tap disables the button, starts the fade-out tween and calls MoveToStory,
 * which subclasses override. Both tweens call the update handlers by name, and these map the tween
 * value to panel scale and alpha.
 */
using UnityEngine;

public class csTopProjectTopPage : csFullSCComponentBase {
		[SerializeField]
		protected csNoticeController										_noticeController = null;
		protected override void Start() {
				base.Start();
				
				if (C.IsSampleStoryTestMode) {
						
						// Turns resource checking off, records play index 0 and opens LOAD_STORY
						// with init type 5; the return ends Start here.
						GM.bCheckResourceMode = false;
						
						int _playNo = 0;
						GM.GameInfo._debugLastPlayIdx = _playNo.ToString();
						csLoadStorySwapData data = new csLoadStorySwapData( csGameManager.SceneState.TOPPAGE , 5 , 0 , _playNo.ToString() );
						GM.MoveScene( csGameManager.SceneState.LOAD_STORY , data );
						return;
				}
		}
		/// <summary>
		/// Empty here; OnTapToStart calls it after starting the fade-out, so subclasses put the
		/// actual move in it.
		/// </summary>
		protected virtual void MoveToStory() { }
		
		[SerializeField]
		protected UIButton			_buttonTapToStart   = null;
		[SerializeField]
		protected UIPanel						_panelTapToStart = null;
		
		/// <summary>
		/// Disables the button and makes the panel fully transparent at once, with no tween.
		/// </summary>
		public virtual void HideTapToStart() {
						if( _buttonTapToStart != null ) _buttonTapToStart.enabled = false;
						if( _panelTapToStart != null ) _panelTapToStart.alpha = 0.0f;
		}
		/// <summary>
		/// With the defaults, the panel's scale moves between 1.0 and 1.4 as the tween value goes
		/// between 0 and 1.
		/// </summary>
		public float fadeinTapToStartScaleFloor = 1.0f;
		public float fadeinTapToStartScaleCeiling = 1.4f;
		public float fadeoutTapToStartScaleFloor = 1.0f;
		public float fadeoutTapToStartScaleCeiling = 1.4f;
		public virtual void ShowTapToStart() {
						if( _buttonTapToStart != null ) _buttonTapToStart.enabled = true;
						animFadeinTapToStart();
		}

		public void OnTapToStart() {
				// Taps are ignored while csMoveSceneAnimation.current is set, so a tap during a
				// transition cannot start another move.
				if( csMoveSceneAnimation.current != null ) return;
				_buttonTapToStart.enabled = false;
				animFadeoutTapToStart();
				MoveToStory();
		}
		
		
		public virtual void animFadeinTapToStart() {
						// No tween starts without a panel; the update and end handlers are called
						// by name on this object.
						if( _panelTapToStart != null ) {
								float fadeDuration = 0.4f;
								float delay = 0.0f;
								iTweenManager.PlayWithHashTable( 1.0f , 0.0f , fadeDuration , delay , "evUpdateFadein" , iTween.EaseType.easeOutCubic.ToString() ,
												    iTween.LoopType.none , gameObject , "evEnd" , gameObject );
						}
		}
		public virtual void animFadeoutTapToStart() {
						if( _panelTapToStart != null ) {
								float fadeDuration = 0.4f;
								float delay = 0.0f;
								iTweenManager.PlayWithHashTable( 0.0f , 1.0f , fadeDuration , delay , "evUpdateFadeout" , iTween.EaseType.easeOutCubic.ToString() ,
												    iTween.LoopType.none , gameObject , "evEnd" , gameObject );
						}
		}
		
		private void evUpdateFadein( float v ) {
				// Example with the defaults: v=0.5 gives scale 1.0+0.4*0.5=1.2 and alpha 0.5; v=0
				// gives scale 1.0 and alpha 1.
				float scale = fadeinTapToStartScaleFloor + (fadeinTapToStartScaleCeiling - fadeinTapToStartScaleFloor)*v;
				float alpha = 1.0f - v;
				
				csAssistFunc.ScaleformSetXAndY( _panelTapToStart.transform , scale , scale );
				_panelTapToStart.alpha = alpha;
		}
		private void evUpdateFadeout( float v ) {
				float scale = fadeoutTapToStartScaleFloor + (fadeoutTapToStartScaleCeiling - fadeoutTapToStartScaleFloor)*v;
				float alpha = 1.0f - v;
				
				csAssistFunc.ScaleformSetXAndY( _panelTapToStart.transform , scale , scale );
				_panelTapToStart.alpha = alpha;
		}
		/// <summary>
		/// Completion target for both tweens; it does nothing.
		/// </summary>
		private void evEnd() {
				
		}
}
