/// <summary>
/// Story list scene whose Start only runs the csSceneBase start logic.
/// </summary>
public class csAnotherStoryList : csSceneBase {
		protected override void Start() {
				base.Start();
		}
}
