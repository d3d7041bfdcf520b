// Stands in for NGUI (the UI toolkit): UICamera, which sends touches to the UI's objects; here it holds the touch
// being handled. Written for this project from its callers.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// A touch: where it is, how far it has moved since it began, the object under it and the one it pressed.
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
	}

	/// The touch being handled, while NGUI sends its events; null otherwise.
	public static MouseOrTouch currentTouch;

	/// Gets the events of touches that hit no widget.
	public static GameObject fallThrough;

	public static bool IsPressed(GameObject go) { return currentTouch != null && currentTouch.pressed == go; }

	public static bool IsHighlighted(GameObject go) { return currentTouch != null && currentTouch.current == go; }
}
