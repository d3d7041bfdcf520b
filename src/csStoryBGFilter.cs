/*
 * Switches a UITexture overlay for story backgrounds by key. LoadFilter shows the reminisce
 * texture for REMINISCE. FILTEREND or DestroyFilter hides it and clears the stored key.
 */
using UnityEngine;

/// <summary>
/// ストーリーBG用フィルター
/// </summary>
public class csStoryBGFilter : MonoBehaviour
{
    public const string kKEY_REMINISCE_START = "REMINISCE";
    public const string kKEY_FILTER_END = "FILTEREND";

    [SerializeField]
    private UITexture _textureFilter = null;
    [SerializeField]
    private Texture2D _texReminisce = null;

    private string _currentKey = null;

	/// <summary>
	/// フィルター切替
	/// </summary>
	/// <param name="key">Key.</param>
    public void LoadFilter(string key)
    {
        // A new filter loads only when no key is stored. Any key is then stored, even one matching
        // no case such as FILTEREND itself, so later calls are ignored until FILTEREND arrives or
        // DestroyFilter runs.
        if (string.IsNullOrEmpty(_currentKey))
        {
            switch(key)
            {
                case kKEY_REMINISCE_START:
                    // 回想風フィルター生成
                    DestroyFilter();
                    _textureFilter.mainTexture = _texReminisce;
                    _textureFilter.gameObject.SetActive(true);
                    break;
            }

            // 現在のフィルターキー登録
            _currentKey = key;

        }
        else if (key.Equals(kKEY_FILTER_END))
        {
            DestroyFilter();
        }
    }
	
	/// <summary>
	/// フィルター解除
	/// </summary>
    public void DestroyFilter()
    {
        _textureFilter.gameObject.SetActive(false);
        _currentKey = null;
    }
}
