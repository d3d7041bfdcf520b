/// <summary>
/// Holds one action step's id, stage id, image, integer position and delay. The constructor sets
/// every field, so the 1.0 delay default is always replaced, and the properties only read the
/// values back.
/// </summary>
public class csDoubtPartActionInfo
{
	private string _doubtActionId;
	private string _sceStageId;
	private string _image;
	private int _xPos;
	private int _yPos;
	private float _delay = 1.0f;

	public csDoubtPartActionInfo(string doubtActionId, string sceStageId, string image, int xPos, int yPos, float delay)
	{
		_doubtActionId = doubtActionId;
		_sceStageId = sceStageId;
		_image = image;
		_xPos = xPos;
		_yPos = yPos;
		_delay = delay;
	}
	
	//------------------------------------------

	public string DoubtActionId{
		get {
			return _doubtActionId;
		}
	}

	public string SceStageId{
		get {
			return _sceStageId;
		}
	}

	public string Image{
		get {
			return _image;
		}
	}

	public int XPos{
		get {
			return _xPos;
		}
	}

	public int YPos{
		get {
			return _yPos;
		}
	}

	public float Delay{
		get {
			return _delay;
		}
	}
}
