/*
 * Shows one neta thumbnail on the UITexture attached to the same object. Data set before Start is
 * applied in Start. A status of None or unacquired leaves the box empty, and null data deactivates
 * the card.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class csStoryMapThiefNetaCard : MonoBehaviour
{
	private UITexture _tex;
	private ThiefNetaData _data;
	public ThiefNetaData Data {
		get {
			return _data;
		}
	}

	private bool _isStarted = false;

	void Awake()
	{
		_tex = gameObject.GetComponent<UITexture>();
	}

	void Start()
    {
		_isStarted = true;
		refreshTexture();
    }

	public void setData(ThiefNetaData data)
	{
		_data = data;
        if (_isStarted == true)
        {
            refreshTexture();
        }
    }

    private void refreshTexture()
    {
        if (_data != null)
        {
			//THUMB/thief_00001_0001
            string texFilename = "THUMB/" + _data.Thumbnail;
			if (_data.Status == ThiefNetaData.NetaStatus.None || _data.Status == ThiefNetaData.NetaStatus.unacquired)
			{
				//빈박스 -> 텍스처가 없는채로 표시
			}
			else
			{
				Texture tex = ResourcesLoadFromLocal.loadTexFromDocZmgFile(texFilename);				
				// The texture goes on the material when there is one, otherwise on the widget. A
				// failed load assigns null, which clears any earlier texture.
				if(_tex.material == null)
					_tex.mainTexture = tex;
				else
					_tex.material.mainTexture = tex;

				if (tex == null)
				{
					MyDebug.Log( "FAIL LOAD NETA THUMBNAIL FILENAME = " + texFilename );
				}
			}
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
