/// <summary>
/// Scene class that adds nothing to csSceneBase.
/// </summary>
public class csLogin : csSceneBase {
}
