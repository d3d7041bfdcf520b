/*
 * Holds one scenario master id, which is empty by default and after a reset.
 */
using UnityEngine;
using System;

/// <summary>
/// シナリオ情報クラス.
/// シーン情報を管理する.
/// </summary>
[Serializable]
public class SceInfo
{
    /// <summary>
    /// SerializeField lets Unity serialize this private field.
    /// </summary>
    [SerializeField]
    private string _sceneMasterId = string.Empty;

    public SceInfo()
    {
        _sceneMasterId = string.Empty;
    }

    /// <summary>
    /// Stores the id as given, including null.
    /// </summary>
    public SceInfo(string sceneMasterId)
    {
        this._sceneMasterId = sceneMasterId;
    }


    //************************************************************
    //public プロパティ
    //************************************************************

    //Scenario_Master_id
    //MasterIdと記載している箇所については、 dbのScenario_master_idを指している。
    public string SceneMasterId
    {
        get { return _sceneMasterId; }
        private set { _sceneMasterId = value; }
    }



    //************************************************************
    //public メソッド
    //************************************************************
    public void resetSceneInfo()
    {
        _sceneMasterId = string.Empty;
    }
}
