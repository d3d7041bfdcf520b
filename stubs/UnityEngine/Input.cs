// Stand-in for the engine's Input (with Touch, TouchPhase, KeyCode and the gyroscope), written for this
// project from its callers. There is no device: no key, button, mouse or touch is ever down, and the
// gyroscope keeps its values. The host reaches the game's touches through NGUI's OnClick instead.
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Space = 32 }

	public struct Touch
	{
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Quaternion attitude { get; set; } = Quaternion.identity;
	}

	public static class Input
	{
		static readonly Gyroscope _gyro = new Gyroscope();

		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static int touchCount { get { return 0; } }
		public static bool anyKey { get { return false; } }
		public static Gyroscope gyro { get { return _gyro; } }

		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(string name) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
	}
}
