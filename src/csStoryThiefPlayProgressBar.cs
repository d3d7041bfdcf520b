/*
 * Fills a slider with how far play has got through the current stage. While playing, each frame
 * reads the stage row total and the rows already done from the story data, then adds the row index
 * inside the current scene. When that sum changes, the ratio is saved as progress and the slider
 * moves. A lower value jumps at once, and a higher one tweens over two seconds. Play and Pause
 * only gate Update, and Start calls Play unless _playAwake is off.
 */
using UnityEngine;

public class csStoryThiefPlayProgressBar : MonoBehaviour {
    [SerializeField]
    private csStoryUserStatusView _statusView;
    [SerializeField]
    private UIProgressBar _slider;
    private csStory _story;

    private int _stageRowCnt;
    /// <summary>
    /// 現在進行中のシーン表示
    /// </summary>
    private int _currentRowCnt;

    private bool _isPlaying = false;

    [SerializeField]
    private bool _playAwake = true;

    /// <summary>
    /// Starts at -1 so that the first playing frame always counts as a change.
    /// </summary>
    private int _currentIndex = -1;

    void Start () {
        _story = _statusView.Story;
        if (_playAwake) {
            Play();
        }        
    }

    void Update () {
        if (!_isPlaying) {
            return;
        }

        csStoryDatasThief csStoryDatas = _story.GetStoryDatas<csStoryDatasThief>();
        _stageRowCnt = csStoryDatas.StageRowCnt;
        _currentRowCnt = csStoryDatas.CurrentRowCnt;

        // A stage with no rows would divide by zero, so nothing updates until the total is known.
        if (_stageRowCnt <= 0) {
            return;
        }

        int currentIndex = _currentRowCnt + _story.Row.CurrentIndex;
        
        if (_currentIndex != currentIndex) {
            _currentIndex = currentIndex;

            float callnent = currentIndex;
            float allCount = _stageRowCnt;

            // For example, 30 rows done plus index 5, out of 120, gives 35/120 ≈ 0.29. Clamping
            // keeps any overshoot at 1.
            float vol = Mathf.Clamp01( callnent / allCount );
            _story.GetSaveManager<csStorySaveManagerThief>().Progress = vol;

            if (vol <= _slider.value) {
                // Any tween still running is stopped so that it cannot overwrite the value set
                // here.
                iTween.Stop(gameObject);
                updateVal(vol);
            } else {
                iTween.Stop(gameObject);
                iTweenManager.PlayWithHashTable("alpha", _slider.value, vol, 2f, "updateVal", iTween.EaseType.linear.ToString(), gameObject);
            }
        }
    }

    private void updateVal(float val) {
        _slider.value = val;
    }

    public void Play() {
        _isPlaying = true;
    }

    public void Pause() {
        _isPlaying = false;
    }
}
