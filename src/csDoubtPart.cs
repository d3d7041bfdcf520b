/// <summary>
/// Scene whose Start only runs the csSceneBase start logic.
/// </summary>
public class csDoubtPart : csSceneBase {
		protected override void Start() {
				base.Start();
				
		}
}
