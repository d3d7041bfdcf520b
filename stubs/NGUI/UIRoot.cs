// Stands in for NGUI (the UI toolkit): UIRoot, the UI's scaling settings (kept; nothing is drawn).
// Written for this project from its callers.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
}
