// Stand-in for Adfurikun's AdfurikunMovieRewardUtility, the rewarded-video ad plugin.
// Written for this project from its caller in src (csAdfuriManager.cs): no ad can be shown here, so
// it answers as the service does then: nothing is prepared, and a preload or a play is reported as
// failed through the MovieRewardCallback message on the next frame.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	public enum ADF_MovieStatus
	{
		StartPreload,
		PrepareSuccess,
		FailurePreload,
		StartPlaying,
		FinishedPlaying,
		FailedPlaying
	}

	static AdfurikunMovieRewardUtility _instance;

	GameObject _srcObject;
	List<ADF_MovieStatus> _pending = new List<ADF_MovieStatus>();

	public static AdfurikunMovieRewardUtility instance {
		get {
			if (_instance == null) {
				GameObject obj = new GameObject("AdfurikunMovieRewardUtility");
				DontDestroyOnLoad(obj);
				_instance = obj.AddComponent<AdfurikunMovieRewardUtility>();
			}
			return _instance;
		}
	}

	public void setMovieRewardSrcObject(GameObject srcObject) {
		_srcObject = srcObject;
	}

	public bool isPreparedMovieReward() {
		return false;
	}

	public void reloadMovieReward() {
		_pending.Add(ADF_MovieStatus.FailurePreload);
	}

	public void playMovieReward() {
		_pending.Add(ADF_MovieStatus.FailedPlaying);
	}

	void Update() {
		if (_pending.Count == 0) {
			return;
		}
		List<ADF_MovieStatus> statuses = new List<ADF_MovieStatus>(_pending);
		_pending.Clear();
		foreach (ADF_MovieStatus status in statuses) {
			if (_srcObject != null) {
				ArrayList vars = new ArrayList();
				vars.Add((int)status);
				_srcObject.SendMessage("MovieRewardCallback", vars, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
