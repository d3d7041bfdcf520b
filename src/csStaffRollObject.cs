/*
 * Base component for one staff-roll item. Static helpers choose the prefab name for a kind, load
 * that prefab under a parent, and return its typed component. Each instance holds one data object,
 * which subclasses create in Awake. UpdateFrame turns a frame number into visibility, a fade value
 * exposed as BaseAlpha, and interpolated position, scale and Z rotation. The label and image
 * subclasses call it first and then apply BaseAlpha to their widgets.
 */
using UnityEngine;

public class csStaffRollObject : MonoBehaviour
{
	public static string GetStaffRollObjectName(csStaffRollBase.StaffRollTypeKind staffRollType)
	{
		switch(staffRollType)
		{
			// ラベル.
			case csStaffRollBase.StaffRollTypeKind.Label:
				return csStaffRollLabel.kKEY_PREFABS_NAME;
			// 画像.
			case csStaffRollBase.StaffRollTypeKind.Image:
				return csStaffRollImage.kKEY_PREFABS_NAME;
			// サウンド.
			case csStaffRollBase.StaffRollTypeKind.Sound:
				return csStaffRollSound.kKEY_PREFABS_NAME;
		}
		// For None, the empty name makes GetStaffRollObject return null without loading anything.
		return string.Empty;
	}

	public static GameObject GetStaffRollObject(GameObject parent, csStaffRollBase.StaffRollTypeKind staffRollType)
	{
		string tName = GetStaffRollObjectName(staffRollType);
		GameObject ret = null;
		if(!string.IsNullOrEmpty(tName))
		{
			ret = csAssistFunc.LoadTargetProjectPrefab(parent, "StaffRoll", tName);
		}
		return ret;
	}

	/// <summary>
	/// Returns null when the prefab fails to load or the loaded object lacks the component for the
	/// requested kind.
	/// </summary>
	public static csStaffRollObject GetStaffRollItem(GameObject parent, csStaffRollBase.StaffRollTypeKind staffRollType)
	{
		GameObject rollObj = GetStaffRollObject(parent, staffRollType);
		csStaffRollObject ret = null;
		if(rollObj != null)
		{
			switch(staffRollType)
			{
				// ラベル.
				case csStaffRollBase.StaffRollTypeKind.Label:
					ret = rollObj.GetComponent<csStaffRollLabel>();
					break;
				// 画像.
				case csStaffRollBase.StaffRollTypeKind.Image:
					ret = rollObj.GetComponent<csStaffRollImage>();
					break;
				// サウンド.
				case csStaffRollBase.StaffRollTypeKind.Sound:
					ret = rollObj.GetComponent<csStaffRollSound>();
					break;
			}
		}
		return ret;
	}

	private csStaffRollBase _staffRollData = null;
	public csStaffRollBase StaffRollData
	{
		get
		{
			return _staffRollData;
		}
		set
		{
			_staffRollData = value;
		}
	}

	private float _baseAlpha = 0f;
	public float BaseAlpha
	{
		get
		{
			return _baseAlpha;
		}
	}

	/// <summary>
	/// Requires StaffRollData to be set already, which the subclasses do in Awake.
	/// </summary>
	public void Init(float startFrame, string nnnname, float delay, float duration, Vector2 startPos, Vector2 vec, Vector2 startScale, Vector2 endScale, float startRotation, float endRotation, int depth, csStaffRollBase.StaffRollTypeKind staffRollType, string parameters)
	{
		StaffRollData.Init(startFrame, nnnname, delay, duration, startPos, vec, startScale, endScale, startRotation, endRotation, depth, staffRollType, parameters);
	}

	public virtual void Copy(csStaffRollBase info)
	{
		StaffRollData.Copy(info);
	}
	
	public virtual void Init(csStaffRollBase info)
	{
		if(info == null)
		{
			// A null info resets to start frame -1 and kind None, which UpdateFrame treats as
			// hidden.
			Init(-1, string.Empty, 0, 0, Vector2.zero, Vector2.zero, Vector2.one, Vector2.one, 0, 0, 0, csStaffRollBase.StaffRollTypeKind.None, string.Empty);
		}
		else
		{
			Init(info.StartFrame, info.Name, info.Delay, info.Duration, info.StartPos, info.Vec, info.StartScale, info.EndScale, info.StartRotation, info.EndRotation, info.Depth, info.StaffRollType, info.Params);
		}
	}

	public virtual void UpdateFrame(float f)
	{
		if(_staffRollData != null)
		{
			float time = f - _staffRollData.StartFrame;
            if (_staffRollData.StaffRollType == csStaffRollBase.StaffRollTypeKind.None || time < 0 || _staffRollData.Duration < time)
			{
				// Checking activeSelf first avoids calling SetActive again on an object that is
				// already off.
				if(gameObject.activeSelf)
				{
					gameObject.SetActive(false);
				}
			}
			else
			{
				// per runs from 0 at the start frame to 1 at the end of the duration.
				float per = time / _staffRollData.Duration;
				// Half of Delay divided by Duration, but never below 0.1.
				float dly = Mathf.Max(_staffRollData.Delay / _staffRollData.Duration * 0.5f, 0.1f);
				// A triangle that is 0 at both ends and peaks mid-way, scaled so it reaches 1
				// sooner. Only the numerator is clamped, so the result can exceed 1. With duration
				// 100 and delay 10, dly is 0.1. At time 20 the alpha is 0.2 / 0.4 = 0.5, and at
				// time 50 it is 1.25.
				float alpha = Mathf.Clamp01(0.5f - Mathf.Abs(0.5f - per)) / (0.5f - dly);
				_baseAlpha = alpha;

				// 描画がオフなら飛ばす.
				gameObject.SetActive(alpha != 0);
				
				// 座標設定.
				Vector3 vec = Vector3.Lerp(_staffRollData.StartPos, _staffRollData.StartPos + _staffRollData.Vec, per);
				// Position is rounded to whole units and keeps its current z.
				gameObject.transform.localPosition = new Vector3(Mathf.RoundToInt(vec.x), Mathf.RoundToInt(vec.y), gameObject.transform.localPosition.z);

				// スケール設定.
				Vector3 vec2 = Vector3.Lerp(_staffRollData.StartScale, _staffRollData.EndScale, per);
				gameObject.transform.localScale = new Vector3(vec2.x, vec2.y, gameObject.transform.localScale.z);

				// 回転設定.
				csAssistFunc.RotationformSetZ(gameObject.transform, Mathf.Lerp(_staffRollData.StartRotation, _staffRollData.EndRotation, per));
			}
		}
	}
}
