/*
 * Opening scene that waits zero seconds, fades out and then moves to the login scene without
 * stacking, passing empty swap data.
 */
using System.Collections;
using UnityEngine;

public class csOpening : csSceneBase {
		protected override void Awake() {
				base.Awake();
		}
		
		protected override void Start() {
				base.Start();
				StartCoroutine( MoveNextScene( 0.0f ) );
		}
		
		protected override void Update() {
				base.Update();
		}
		
		private IEnumerator MoveNextScene( float val ) {
				yield return new WaitForSeconds( val );
				csMoveSceneAnimation.FadeOutLateAlpha( ( anim ) => {
						GM.MoveSceneNoStack( csGameManager.SceneState.LOGIN , new csSceneSwapData() );
				} );
		}
}
