/*
 * Saves the screen area covered by this object's BoxCollider as a PNG at SaveFilePath, triggered
 * from Capture or from an on-screen button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csScreenshotRect : MonoBehaviour
{
    public string SaveFilePath = string.Empty;
    public float height = (int)C.kSC_HEIGHT;

    private void Start()
    {
    }

    private void OnGUI()
    {
        if (GUI.Button(new Rect(0, 120, 100, 100), "CAPTURE"))
        {
			// Null keeps the current SaveFilePath.
			Capture(null);
        }
    }

	// Update is called once per frame
    private void Update()
    {
    }
	
	public void Capture(string path)
	{
		if (!string.IsNullOrEmpty(path))
        {
			SaveFilePath = path;
        }
        
		StartCoroutine("captureScreen");
	}

	private IEnumerator captureScreen()
    {
		// right before rendering the frame
        yield return new WaitForEndOfFrame();

        Vector3 pos = Camera.mainCamera.WorldToScreenPoint(gameObject.transform.position);
        Vector3 scale = gameObject.GetComponent<BoxCollider>().size;
		
		// Converts the collider size to pixels by treating the screen as height units tall.
		// Example: height 640 on a 1280 pixel screen gives rate 2, so a 200×100 collider reads a
		// 400×200 rect centered on the object's projected position.
		float rate = Screen.height / height;
		
		scale *= rate;

        Rect rect = new Rect(pos.x - scale.x * 0.5f,
				             pos.y - scale.y * 0.5f,
				             scale.x, scale.y);
        
		var tex = new Texture2D((int)rect.width, (int)rect.height);
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();
        
		var bytes = tex.EncodeToPNG();
		
        Object.Destroy(tex);
        System.IO.File.WriteAllBytes(SaveFilePath, bytes);
    }
}
