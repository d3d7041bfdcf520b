/*
 * While enabled, rebuilds the assigned UIPanel's draw calls every 0.1 seconds. It does so only
 * during the blur animation of the csStory found at Awake.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////
//方  法：		  Blur描画のタイミングで表示が表示におかしくなる問題に対応
//目  的： 		UIPanel.RebuildAllDrawCalls()でDrawCallを再構築する
//備忘录：		
///////////////////////////////////////////////////////////////////
public class panelrefresh : MonoBehaviour
{
		private csStory _story;
		public UIPanel panel;

		private void Awake ()
		{
				_story = GameObject.FindObjectOfType<csStory> ();
		}

		private void OnEnable ()
		{
				this.InvokeRepeating ("refresh", 0.1f, 0.1f);		
		}

		private void OnDisable ()
		{
				// Invoke schedules keep running on a disabled component. Cancelling here stops
				// them and prevents a second schedule stacking up on the next OnEnable.
				base.CancelInvoke();
		}

		private void refresh ()
		{
				// With no csStory in the scene, nothing is rebuilt.
				if (_story != null && _story.IsBlurAnimationNow) {
						panel.RebuildAllDrawCalls ();
				}
		}
}
