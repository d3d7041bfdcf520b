// Stand-in for the engine's RectTransform, written for this project from its callers: a Transform with a
// rectangle, 100 x 100 around its pivot as the engine makes it.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Rect rect { get; } = new Rect(-50f, -50f, 100f, 100f);
	}
}
