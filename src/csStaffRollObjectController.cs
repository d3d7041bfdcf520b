/*
 * Drives the staff roll timeline. InitLabelList turns string rows into csStaffRollBase entries
 * grouped by type and records the latest end frame. It then builds a pool of csStaffRollObject
 * instances for each type. Each call to UpdateFrame picks the entries active at the given frame
 * and hands them out to pooled objects only when the active set differs from the previous call. It
 * then advances every object that holds data and reports completion once the frame passes the last
 * end frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class csStaffRollObjectController : MonoBehaviour {
	/// <summary>
	/// Largest StartFrame + Duration over all entries; UpdateFrame reports completion only when the
	/// frame is strictly greater than this.
	/// </summary>
	private float				_lastFrame;
	public float				LastFrame { get { return _lastFrame; } }

	private Dictionary<csStaffRollBase.StaffRollTypeKind, List<csStaffRollObject>>		_objectsDictionary 	= new Dictionary<csStaffRollBase.StaffRollTypeKind, List<csStaffRollObject>>();
	private Dictionary<csStaffRollBase.StaffRollTypeKind, List<csStaffRollBase>>		_infoDictionary 	= new Dictionary<csStaffRollBase.StaffRollTypeKind, List<csStaffRollBase>>();
	/// <summary>
	/// Holds the active list from the previous UpdateFrame call for each type, so unchanged frames
	/// skip reassignment.
	/// </summary>
	private Dictionary<csStaffRollBase.StaffRollTypeKind, List<csStaffRollBase>>		_lastInfoDictionary	= new Dictionary<csStaffRollBase.StaffRollTypeKind, List<csStaffRollBase>>();

	public void InitLabelList(Dictionary<string, Dictionary<string, string>> dic) {
		_lastFrame = 0.0f;
		// Each row must contain every key read below; a missing key makes the Dictionary indexer
		// throw.
		foreach (string key in dic.Keys) {
			Dictionary<string, string> param = dic[key];

			csStaffRollBase.StaffRollTypeKind staffRollTypeKind 	= csStaffRollBase.GetStaffRollTypeKindFromString(param["type"]);
			// Rows with an unknown type are skipped and never affect _lastFrame.
			if (staffRollTypeKind == csStaffRollBase.StaffRollTypeKind.None) {
				continue;
			}

			csStaffRollBase staffRollBase = csStaffRollBase.GetStaffRollInfoWithType(staffRollTypeKind);
			staffRollBase.Init(
				csAssistFunc.ToInt(param["start_frame"]),
				param["name"],
				csAssistFunc.ToFloat(param["delay"]),
				csAssistFunc.ToFloat(param["duration"]),
				new Vector2(csAssistFunc.ToFloat(param["start_pos_x"]), csAssistFunc.ToFloat(param["start_pos_y"])),
				new Vector2(csAssistFunc.ToFloat(param["vec_x"]), csAssistFunc.ToFloat(param["vec_y"])),
				new Vector2(csAssistFunc.ToFloat(param["start_scale_x"]), csAssistFunc.ToFloat(param["start_scale_y"])),
				new Vector2(csAssistFunc.ToFloat(param["end_scale_x"]), csAssistFunc.ToFloat(param["end_scale_y"])),
				csAssistFunc.ToFloat(param["start_rotation"]),
				csAssistFunc.ToFloat(param["end_rotation"]),
				csAssistFunc.ToInt(param["depth"]),
				staffRollTypeKind,
				param["params"].Replace("@n", "\n")
			);
			// Example: start_frame 120 and duration 300 push _lastFrame to at least 420.
			_lastFrame		= Mathf.Max(_lastFrame, staffRollBase.StartFrame + staffRollBase.Duration);

			List<csStaffRollBase> staffRollInfoList = _infoDictionary.ContainsKey(staffRollTypeKind) ? _infoDictionary[staffRollTypeKind] : null;
			if (staffRollInfoList == null) {
				staffRollInfoList = new List<csStaffRollBase>();
				_infoDictionary.Add(staffRollTypeKind, staffRollInfoList);
			}

			staffRollInfoList.Add(staffRollBase);
		}
		// Pools are built only after every row is read, because their size depends on the overlaps
		// within each type's full list.
		CreateStaffRollObjects();
	}

	public void CreateStaffRollObjects() {
		foreach(csStaffRollBase.StaffRollTypeKind staffRollTypeKind in _infoDictionary.Keys) {
			List<csStaffRollBase> staffRollBaseList = _infoDictionary[staffRollTypeKind];

			int numberOfStaffRollType = 0;
			// Counts how many following entries overlap entry i, in list order, stopping at the
			// first one that starts after entry i ends. The largest count plus one becomes the
			// pool size. Example: starts 0, 50 and 200, with the first lasting 100. The entry at
			// 50 overlaps, so the count is 1. The entry at 200 stops the scan, giving a pool of 2.
			for (int i=0 ; i<staffRollBaseList.Count ; i++) {
				csStaffRollBase staffRollInfo1 = staffRollBaseList[i];
				int numberOfDuplicates = 0;
				for (int j=i+1 ; j<staffRollBaseList.Count ; j++) {
					csStaffRollBase staffRollInfo2 = staffRollBaseList[j];
					if (staffRollInfo2.StartFrame < staffRollInfo1.StartFrame + staffRollInfo1.Duration) {
						numberOfDuplicates++;
					} else {
						break;
					}
					// Moves i onto each overlapping entry so the outer loop resumes after the
					// overlapping run instead of rescanning it.
					i = j;
				}
				numberOfStaffRollType = Mathf.Max(numberOfStaffRollType, numberOfDuplicates);
			}

			// The +1 gives every type at least one object, so UpdateFrame can index
			// _objectsDictionary for every key of _infoDictionary.
			for (int i=0 ; i<numberOfStaffRollType+1 ; i++) {
				AddObjectItem(staffRollTypeKind);
			}
		}
	}

	private void AddObjectItem(csStaffRollBase.StaffRollTypeKind staffRollType) {
		if (staffRollType == csStaffRollBase.StaffRollTypeKind.None) {
			return;
		}
		
		List<csStaffRollObject> staffRollObjectList = _objectsDictionary.ContainsKey(staffRollType) ? _objectsDictionary[staffRollType] : null;
		if (staffRollObjectList == null) {
			staffRollObjectList = new List<csStaffRollObject>();
			_objectsDictionary.Add(staffRollType, staffRollObjectList);
		}
		
		csStaffRollObject staffRollObject 		= csStaffRollObject.GetStaffRollItem(gameObject, staffRollType);
		// Names get a four-digit running index per type, e.g. the third object is suffixed 0002.
		staffRollObject.gameObject.name 			= csStaffRollObject.GetStaffRollObjectName(staffRollType) + staffRollObjectList.Count.ToString("0000");
		staffRollObject.UpdateFrame(0);
		staffRollObjectList.Add(staffRollObject);
	}

	/// <summary>
	/// Only the count and the first and last names are compared with the previous list. A previous
	/// list for the type is created empty on first use, so the first call with no active entries
	/// counts as the same.
	/// </summary>
	private bool IsSameFrame(List<csStaffRollBase> activeInfoList, csStaffRollBase.StaffRollTypeKind staffRollType) {
		List<csStaffRollBase> lastInfoList = _lastInfoDictionary.ContainsKey(staffRollType) ? _lastInfoDictionary[staffRollType] : null;
		if (lastInfoList == null) {
			lastInfoList = new List<csStaffRollBase>();
			_lastInfoDictionary.Add(staffRollType, lastInfoList);
		}
		if (activeInfoList.Count != lastInfoList.Count) {
			return false;
		}
		if (0 < activeInfoList.Count) {
			if (!activeInfoList[0].Name.Equals(lastInfoList[0].Name) || !activeInfoList[activeInfoList.Count-1].Name.Equals(lastInfoList[lastInfoList.Count-1].Name)) {
				return false;
			}
		}
		return true;
	}

	public bool UpdateFrame(float f, float speed) {
		foreach(csStaffRollBase.StaffRollTypeKind staffRollTypeKind in _infoDictionary.Keys) {
			List<csStaffRollBase> staffRollBaseList = _infoDictionary[staffRollTypeKind];
			List<csStaffRollBase> activeInfoList = staffRollBaseList.FindAll(x => x.IsActive(f));
			// Sorting by name gives a stable order, so the same active set maps to the same
			// objects from frame to frame.
			activeInfoList.Sort((x, y) => string.Compare(x.Name, y.Name));

			// Sound is set only in the first one
			if (staffRollTypeKind == csStaffRollBase.StaffRollTypeKind.Sound && 1 < activeInfoList.Count) {
				activeInfoList.RemoveRange(1, activeInfoList.Count-1);
			}

			if (speed < 0.0f) {
				// Reversed when playing backwards, so entries are handed out from the other end.
				activeInfoList.Reverse();
			}

			// create objects
			int numberOfObjectsCreated = 0;
			if (_objectsDictionary.ContainsKey(staffRollTypeKind)) {
				numberOfObjectsCreated = _objectsDictionary[staffRollTypeKind].Count;
			}
			// Grows the pool when more entries are active than there are objects; a negative
			// difference adds nothing.
			for (int i=0 ; i<(activeInfoList.Count - numberOfObjectsCreated) ; i++) {
				AddObjectItem(staffRollTypeKind);
			}

			// 前回フレームと今回のフレームの状況が同じだったら、振り分けしない
			bool isAllSameFrame = IsSameFrame(activeInfoList, staffRollTypeKind);

			for (int i=0 ; i<_objectsDictionary[staffRollTypeKind].Count ; i++) {
				// Forward play of non-Sound types maps entry i to object i. Sound, or a negative
				// speed, maps it to the object counted from the end.
				int instanceNum = staffRollTypeKind != csStaffRollBase.StaffRollTypeKind.Sound && 0.0f < speed ? i : _objectsDictionary[staffRollTypeKind].Count - 1 - i;
				csStaffRollObject staffRollItem = _objectsDictionary[staffRollTypeKind][instanceNum];
				if (!isAllSameFrame) {
					if (i < activeInfoList.Count) {
						staffRollItem.Copy(activeInfoList[i]);
					} else if (staffRollItem.StaffRollData.StaffRollType != csStaffRollBase.StaffRollTypeKind.None) {
						// Objects with no active entry that still hold data are cleared with
						// Copy(null) and updated once, so they can reset their display.
						staffRollItem.Copy(null);
						staffRollItem.UpdateFrame(f);
					}
				}
				if (staffRollItem.StaffRollData.StaffRollType != csStaffRollBase.StaffRollTypeKind.None) {
					staffRollItem.UpdateFrame(f);
				}
			}

			List<csStaffRollBase> lastInfoList = _lastInfoDictionary.ContainsKey(staffRollTypeKind) ? _lastInfoDictionary[staffRollTypeKind] : null;
			if (lastInfoList != null) {
				// Copies the current active list into the stored previous list for the next
				// comparison.
				lastInfoList.Clear();
				lastInfoList.AddRange(activeInfoList);
			}
		}

		bool isFinished = _lastFrame < f;
		return isFinished;
	}
}
