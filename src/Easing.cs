using UnityEngine;

/// <summary>
/// Easing curves in iTween's form: the value between start and end at progress t (0 to 1).
/// </summary>
public static class Easing
{
	public static float linear(float start, float end, float t)
	{
		return Mathf.Lerp(start, end, t);
	}

	public static float easeOutQuad(float start, float end, float t)
	{
		end -= start;
		return -end * t * (t - 2f) + start;
	}

	public static float easeOutCubic(float start, float end, float t)
	{
		t -= 1f;
		end -= start;
		return end * (t * t * t + 1f) + start;
	}
}
