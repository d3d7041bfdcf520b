/*
 * Downloads the image at a serialized url and shows it in this object's UITexture once the object
 * starts.
 */
using UnityEngine;

public class csBannerImage : MonoBehaviour
{

	[SerializeField] string url;

	private csDownloadManager _downloadManager = null;

	void Start()
	{
		if (url == null) return;

		_downloadManager = gameObject.GetComponent<csDownloadManager>();
		// Width and height are the local scale cast to int, so 1.9 becomes 1. The download manager
		// reports back through the message name finishedDownloadImage.
		_downloadManager.addDownloadTexture(url, csAssistFunc.ConvertUrlImageToFilename(url),
		                                    (int)gameObject.transform.localScale.x, (int)gameObject.transform.localScale.y, gameObject, "finishedDownloadImage");
	}

	//! 다운로드 끝나면 받을 메시지
	void finishedDownloadImage(csDownloadObject downloadObj)
	{
		// A failed download clears the texture instead of keeping the old one.
		if (downloadObj.texture == null)
		{
			gameObject.GetComponent<UITexture>().mainTexture = null;
			return;
		}
	
		gameObject.GetComponent<UITexture>().mainTexture = downloadObj.texture;
	}
}
