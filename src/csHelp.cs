/// <summary>
/// Help scene whose Start only runs the csSceneBase start logic.
/// </summary>
public class csHelp : csSceneBase {
		protected override void Start() {
				base.Start();
		}
}
