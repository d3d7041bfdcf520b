// Stand-in for SpriteStudio's SsAnimation asset and its SsImageFile entries.
// Written for this project from its callers in src: an animation asset holds its last frame and
// the image files whose materials the game re-shades.
using UnityEngine;

public class SsAnimation : ScriptableObject
{
	public int EndFrame;
	public SsImageFile[] ImageList = new SsImageFile[0];
}

public class SsImageFile
{
	public Material[] materials = new Material[0];
}
