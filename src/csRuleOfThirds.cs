/*
 * Draws two horizontal and two vertical lines into a new texture at three quarters of the screen
 * size. It assigns that texture to the UITexture and then sizes the widget to the full screen. The
 * static count alternates the line colour between black and white for successive instances.
 */
using UnityEngine;

/// <summary>
/// Rule of thirds.
/// </summary>
public class csRuleOfThirds : MonoBehaviour {

	[SerializeField] private UITexture texture;

	static int count = 0;
	void Start () {

		float width = C.kSC_WIDTH * 0.75f;
		float height = C.kSC_HEIGHT * 0.75f;

		Texture2D tex = new Texture2D ((int)width, (int)height);
		texture.mainTexture = tex;
		
		DrawTexture2D dt = new DrawTexture2D ();
		dt.Begin (tex);
		
		dt.Clear (Color.clear);

		Color lineColor = (count % 2 == 0) ? Color.black : Color.white;

		for (int i = 1; i < 3; ++i) {
			dt.DrawLine (0, (int)(height / 3f * i), (int)width, (int)(height / 3f * i), lineColor);
		}
		
		for (int i = 1; i < 3; ++i) {
			dt.DrawLine ((int)(width / 3f * i), 0, (int)(width / 3f * i), (int)height, lineColor);
		}

		dt.End ();

		++count;


		texture.width = (int)C.kSC_WIDTH;
		texture.height = (int)C.kSC_HEIGHT;
	}
	

}
