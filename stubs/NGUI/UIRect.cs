// Stands in for NGUI (the UI toolkit): UIRect, the base of widgets and panels.
// Written for this project from its callers.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	/// The alpha as drawn: this one's times those of the panels above it.
	public abstract float finalAlpha { get; }
}
