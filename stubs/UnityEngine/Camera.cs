// Stand-in for the engine's Camera, written for this project from its callers. Nothing is drawn: a camera that
// renders (each frame while enabled, see EngineLoop, or by RenderWithShader) calls OnRenderImage on its object's
// components. It keeps its values, and its screen, viewport and world conversions are computed from its transform,
// viewport rect and projection (perspective by fieldOfView, or orthographic by orthographicSize) on the fixed Screen.
using System;
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		/// The viewport rect, in parts of the screen.
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public int pixelWidth { get { return (int)(rect.width * Screen.width); } }
		public int pixelHeight { get { return (int)(rect.height * Screen.height); } }

		/// The enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}

		/// The old name of main.
		public static Camera mainCamera { get { return main; } }

		/// Renders the camera now (drawing nothing): its object's image effects take the frame.
		public void RenderWithShader(Shader shader, string replacementTag) { EngineLoop.Render(this); }

		// Half the view's height and width at a distance z in front of the camera.
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); }
		float Aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hh = HalfHeight(local.z);
			if (hh == 0f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(0.5f + local.x / (hh * Aspect) * 0.5f, 0.5f + local.y / hh * 0.5f, local.z);
		}

		Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hh = HalfHeight(position.z);
			var local = new Vector3((position.x - 0.5f) * 2f * hh * Aspect, (position.y - 0.5f) * 2f * hh, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3((position.x - rect.x * Screen.width) / pixelWidth, (position.y - rect.y * Screen.height) / pixelHeight, position.z);
		}

		Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3(rect.x * Screen.width + position.x * pixelWidth, rect.y * Screen.height + position.y * pixelHeight, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
	}
}
