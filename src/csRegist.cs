/// <summary>
/// Registration scene whose Start only runs the csSceneBase start logic.
/// </summary>
public class csRegist : csSceneBase {
		protected override void Start() {
				base.Start();
				
		}
}
