/*
 * Option menu screen: a factory loads the page under the main root and stacks its panels above the
 * current foreground, and each public handler opens one destination. Most handlers first return
 * while csThiefCloseButton.IsAnimating is set. The screen-switching handlers fade out, build or
 * move to the destination inside the fade-out callback, fade back in and remove the finished
 * animation object. Start fades in as soon as the page appears, and OnClose leaves through
 * GM.MovePrevScene.
 */
using UnityEngine;

public class csOptionMainPage : csFullSCComponentBase 
{
	[SerializeField]
	private GameObject _prefabQAndA;
	[SerializeField]
	private UIScrollView _scroll;
	
	public static csOptionMainPage createFromFrefab(){
		csOptionMainPage page = csAssistFunc.LoadTargetProjectPrefab<csOptionMainPage>(C.MAINROOT(), "Common", "OptionMainPage");
		// Depths use pre-increment, so with a foreground depth of 10 the page panel gets 11 and
		// the scroll panel gets 12, which draws the scroll content over its page.
		int depth = csAssistFunc.getForegroundDepth();
		page.GetComponent<UIPanel>().depth = ++depth;
		if(page._scroll != null){
			page._scroll.GetComponent<UIPanel>().depth = ++depth;
		}
		return page;
	}
	
	protected override void Start()
	{
		base.Start();
		csMoveSceneAnimation.FadeInAlpha();
	}
	
	/// <summary>
	/// Unlike the other handlers, this does not wait for csThiefCloseButton to finish animating.
	/// </summary>
	public void OnClose(){
		GM.MovePrevScene();
	}
	
	
	public void OnNoticeList(){
		if(csThiefCloseButton.IsAnimating){
			return;
		}
		// The destination is created inside the fade-out callback, while the screen is hidden, and
		// only then is it faded back in.
		csMoveSceneAnimation.FadeOutAlpha((anim) => {
			csNoticeList.createInstanceFromPrefab();
			csMoveSceneAnimation.FadeInAlpha();
			if(anim != null){
				anim.Remove();
			}
		});
	}
	
	public void OnBeginner(){
	}
	
	public void OnInviteFriend(){
		
	}
	
	public void OnAddDownload(){
		
	}
	
	public void OnMoveDevice(){
		if(csThiefCloseButton.IsAnimating){
			return;
		}
		csMoveDeviceTop.showPopup();
	}
	
	public void OnSerialiCode(){
		if(csThiefCloseButton.IsAnimating){
			return;
		}
		csSerialcodePopup.showPopup(string.Empty);
	}
	
	public void OnWriteReview(){
		if(csThiefCloseButton.IsAnimating){
			return;
		}
		bool isOpenTwitter = true;
		csSharePopup share = csSharePopup.showPopup("", 16, isOpenTwitter);
	}
	
	public void OnTopPage(){
		if(csThiefCloseButton.IsAnimating){
			return;
		}
		csMoveSceneAnimation.FadeOutAlpha((anim) => {
			GM.MoveSceneTop();
			csMoveSceneAnimation.FadeInAlpha();
			if(anim != null){
				anim.Remove();
			}
		});
	}
	
	public void OnRestore(){
		
	}
	
	
	public void OnInquiry(){
		if(csThiefCloseButton.IsAnimating){
			return;
		}
		csMoveSceneAnimation.FadeOutAlpha((anim) => {
			csWebInquiry.createInstanceFromPrefab();
			csMoveSceneAnimation.FadeInAlpha();
			if(anim != null){
				anim.Remove();
			}
		});
	}
	
	public void OnQAndA(){
		if(csThiefCloseButton.IsAnimating){
			return;
		}
		csMoveSceneAnimation.FadeOutAlpha((anim) => {
			// Setting transform.parent keeps the world transform, so after reparenting the scale
			// is reset to 1 and the world position to the origin.
			GameObject root = (GameObject)GameObject.Instantiate(_prefabQAndA);
			root.transform.parent = C.MAINROOT().transform;
			root.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			root.transform.position = Vector3.zero;
			csMoveSceneAnimation.FadeInAlpha();
			if(anim != null){
				anim.Remove();
			}
		});
	}
	
	public void OnTerms(){
		if(csThiefCloseButton.IsAnimating){
			return;
		}
		csMoveSceneAnimation.FadeOutAlpha((anim) => {
			csWebView.ShowTerms();
			csMoveSceneAnimation.FadeInAlpha();
			if(anim != null){
				anim.Remove();
			}
		});
	}
	
	public void OnTokusho(){
		if(csThiefCloseButton.IsAnimating){
			return;
		}
		csMoveSceneAnimation.FadeOutAlpha((anim) => {
			csWebView.ShowTokusho();
			csMoveSceneAnimation.FadeInAlpha();
			if(anim != null){
				anim.Remove();
			}
		});
	}
	
	public void OnPrivacy(){
		if(csThiefCloseButton.IsAnimating){
			return;
		}
		csMoveSceneAnimation.FadeOutAlpha((anim) => {
			csWebView.ShowPrivacy();
			csMoveSceneAnimation.FadeInAlpha();
			if(anim != null){
				anim.Remove();
			}
		});
	}
}
