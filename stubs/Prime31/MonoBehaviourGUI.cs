// Stand-in for Prime31's MonoBehaviourGUI, the base of its on-screen test menus.
// Written for this project from its caller in src (csTestLightMove.cs): the column layout calls
// draw nothing.
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
		protected void beginColumn() {
		}

		protected void endColumn() {
		}
	}
}
