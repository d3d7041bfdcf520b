/*
 * Holds the timing, motion, scale, rotation, depth, kind and raw parameter string for one
 * staff-roll entry. It also maps the "Label", "Image" and "Sound" keys to a kind, and a kind to a
 * fresh data object. Init fills every field from separate values, and Copy fills them from another
 * entry. IsActive tests a frame against the entry's time window. Label and image entries use
 * nested subclasses that parse the parameter string further, while sound entries use this class as
 * is.
 */
using UnityEngine;

public class csStaffRollBase
{
	public const string kKEY_STAFFROLLTYPE_LABEL = "Label";
	public const string kKEY_STAFFROLLTYPE_IMAGE = "Image";
	public const string kKEY_STAFFROLLTYPE_SOUND = "Sound";

	/// <summary>
	/// None is the result for any unrecognised key, and it is the kind Copy sets when given null.
	/// </summary>
	public enum StaffRollTypeKind
	{
		Label,
		Image,
		Sound,

		None,
	}

	protected float _startFrame = 0;
	protected Vector2 _startPos = Vector2.zero;
	protected Vector2 _vec = Vector2.zero;
	protected string _name = null;
	protected float _delay = 0;
	protected float _duration = 0;
	protected Vector2 _startScale = Vector2.one;
	protected Vector2 _endScale = Vector2.one;
	protected float _startRotation = 0;
	protected float _endRotation = 0;
	protected StaffRollTypeKind _staffRollType = StaffRollTypeKind.None;
	protected int _depth = 0;
	protected string _params = null;

	public float StartFrame { get { return _startFrame; } }
	public string Name { get { return _name; } }
	public float Delay { get { return _delay; } }
	public float Duration { get { return _duration; } }
	public Vector2 StartPos { get { return _startPos; } }
	public Vector2 Vec { get { return _vec; } }
	public Vector2 StartScale { get { return _startScale; } }
	public Vector2 EndScale { get { return _endScale; } }
	public float StartRotation { get { return _startRotation; } }
	public float EndRotation { get { return _endRotation; } }
	public int Depth { get { return _depth; } }
	public StaffRollTypeKind StaffRollType { get { return _staffRollType; } }
	public string Params { get { return _params; } }

	/// <summary>
	/// Matching is an exact, case-sensitive string compare; null, empty or any other spelling such
	/// as "label" yields None.
	/// </summary>
	public static StaffRollTypeKind GetStaffRollTypeKindFromString(string str)
	{
		switch(str)
		{
			// ラベル.
			case kKEY_STAFFROLLTYPE_LABEL:
				return StaffRollTypeKind.Label;
			// 画像.
			case kKEY_STAFFROLLTYPE_IMAGE:
				return StaffRollTypeKind.Image;
			// サウンド.
			case kKEY_STAFFROLLTYPE_SOUND:
				return StaffRollTypeKind.Sound;
		}
		return StaffRollTypeKind.None;
	}

	/// <summary>
	/// Returns null for None, so callers must check the result before use.
	/// </summary>
	public static csStaffRollBase GetStaffRollInfoWithType(StaffRollTypeKind staffRollType)
	{
		switch(staffRollType)
		{
			// ラベル.
			case StaffRollTypeKind.Label:
				return new csStaffRollLabel.csStaffRollLabelInfo();
			// 画像.
			case StaffRollTypeKind.Image:
				return new csStaffRollImage.csStaffRollImageInfo();
			// サウンド.
			case StaffRollTypeKind.Sound:
				return new csStaffRollBase();
		}
		return null;
	}

	/// <summary>
	/// On null, only the kind is reset to None; every other field keeps its previous value.
	/// </summary>
	public virtual void Copy(csStaffRollBase info)
	{
		if(info != null)
		{
			_startFrame = info.StartFrame;
			_name = info.Name;
			_delay = info.Delay;
			_duration = info.Duration;
			_startPos = info.StartPos;
			_vec = info.Vec;
			_startScale = info.StartScale;
			_endScale = info.EndScale;
			_startRotation = info.StartRotation;
			_endRotation = info.EndRotation;
			_depth = info.Depth;
			_staffRollType = info.StaffRollType;
			_params = info.Params;
		}
		else
		{
			_staffRollType = StaffRollTypeKind.None;
		}
	}

	/// <summary>
	/// Stores the values as given with no checks; the subclasses call this first and then parse
	/// parameters themselves.
	/// </summary>
	public virtual void Init(float startFrame, string nnnname, float delay, float duration, Vector2 startPos, Vector2 vec, Vector2 startScale, Vector2 endScale, float startRotation, float endRotation, int depth, StaffRollTypeKind staffRollType, string parameters)
	{
		_startFrame = startFrame;
		_name = nnnname;
		_delay = delay;
		_duration = duration;
		_startPos = startPos;
		_vec = vec;
		_startScale = startScale;
		_endScale = endScale;
		_startRotation = startRotation;
		_endRotation = endRotation;
		_depth = depth;
		_staffRollType = staffRollType;
		_params = parameters;
	}

	/// <summary>
	/// The window is inclusive at both ends: with start 100 and duration 50, frames 100 through 150
	/// are active, while 99 and 150.5 are not. A negative duration makes every frame inactive.
	/// </summary>
	public bool IsActive(float f)
	{
		float f1 = f - _startFrame;
		if(f1 < 0 || _duration < f1)
		{
			return false;
		}
		return true;
	}
}
