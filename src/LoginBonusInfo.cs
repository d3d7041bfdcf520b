/*
 * Holds the current login bonus as plain fields that other code sets through the properties. A
 * bonus counts as pending while its id is non-empty, and completing it clears only that id.
 */
using UnityEngine;
using System;


/// <summary>
/// ログインボーナス情報クラス.
/// </summary>
[Serializable]
public class LoginBonusInfo
{
    string     _bonusId;
    float      _daydiff;
    int        _daysCount;
    string     _content;
    string     _thumbnail;
    bool       _isComplete;
    int        _itemsCount;
    int        _itemsCountBefore;


    // constructor.
    public LoginBonusInfo() {
    }

    /// <summary>
    /// True only while _bonusId is non-empty; completeLoginBonus makes this false.
    /// </summary>
    public bool IsLoginBonus{get{return !string.IsNullOrEmpty(_bonusId);}}
    public string BonusId{get{return _bonusId;}set{_bonusId = value;}}
    public float Daydiff{get{return _daydiff;}set{_daydiff = value;}}
    /// <summary>
    /// Rounds the day difference up, so 1.2 gives 2 and 0 gives 0.
    /// </summary>
    public int DayLeftCount{get{return Mathf.CeilToInt(_daydiff);}}
    public int DaysCount{get{return _daysCount;}set{_daysCount = value;}}
    public string Content{get{return _content;}set{_content = value;}}
    public string Thumbnail{get{return _thumbnail;}set{_thumbnail = value;}}
    public bool IsComplete{get{return _isComplete;}set{_isComplete = value;}}
    public int ItemsCount{get{return _itemsCount;}set{_itemsCount = value;}}
    public int ItemsCountBefore{get{return _itemsCountBefore;}set{_itemsCountBefore = value;}}

    // Clear.
    private void clearData() {
        _bonusId = null;
        _daydiff = 0;
        _daysCount = 0;
        _content = null;
        _thumbnail = null;
        _isComplete = false;
        _itemsCount = 0;
        _itemsCountBefore = 0;
    }

    // Complete.
    public void completeLoginBonus() {
        // Only the id is cleared, so content, counts and the other fields can still be read after
        // completion.
        _bonusId = null;
    }
}
