/*
 * Shows the player's coins as a star count (coin / 100) and a bar for the remainder (coin % 100).
 * Update polls the game manager's coin value every frame. On an increase, the bar animation plays,
 * then an iTween drives evUpdate from 0 to 1 over kDuration seconds, and evEnd clears
 * IsAnimationNow. On a decrease, the values jump at once. csThiefCoinHoshiCountBarAnimation reads
 * IsAnimationNow to pulse its highlight.
 */
using UnityEngine;

public class csThiefCoinHoshiCount : MonoBehaviour {
	private const float kDuration = 2.0f;
	[SerializeField] private UILabel _labelHoshi = null;
	[SerializeField] private UISlider _sliderHoshikuzu = null;
    [Header("Show Percentage")]
    [SerializeField] private UILabel percentageLabel = null;
    [SerializeField] private csThiefCoinBarAnimation _barAni = null;
	[SerializeField] private csThiefCoinStarAnimation _starAni = null;

	private int _prevCoin = 0;
	private int _targetCoin = 0;
	private int _nowCoin = 0;
	private bool _isAnimationNow = false;
	private bool _isPlus = false;
	private bool _isWaitStarAnimation = false;
	private int _prevHoshi = 0;

	public bool IsAnimationNow {
		get { return _isAnimationNow; }
	}

	void Awake() {
		csGameManager gm = C.GM ();
		if (gm == null) {
			_prevCoin = _targetCoin = 0;
		} else {
			_prevCoin = _targetCoin = gm.GameInfo.StatusInfo.Coin;
		}
		// Because prev and target are equal, evUpdate(1) shows the current remainder directly; for
		// example, 250 coins gives a slider of 0.5 and a star count of "2".
		this.evUpdate (1);

		int val = _targetCoin / 100;
		_starAni.setStarCount (val.ToString ());
	}

	void Start() {
		_starAni.setAlphaZero ();
		_barAni.setAlphaZero ();
	}

	void Update() {
		// Unlike Awake, this assumes C.GM() is non-null.
		int coinCount = C.GM().GameInfo.StatusInfo.Coin;
		if(_targetCoin != coinCount) {
			_isPlus = _targetCoin < coinCount;
			_prevCoin = _targetCoin;
			_prevHoshi = _prevCoin / 100;
			_targetCoin = coinCount;
			_isAnimationNow = true;

			if(_isPlus) {
				int prev = _prevCoin % 100;
				int target = _targetCoin % 100;
				// A cross means the remainder wraps past 100. For 180 to 230, prev is 80 and
				// target is 30, so the star change waits until evUpdate sees the wrap.
				bool isCross = prev > target;
				// Equal remainders start no bar animation, so no tween runs and _isAnimationNow is
				// cleared here instead of in evEnd.
				if(prev != target) {
					_barAni.startBarAnimation(() => {
						_barAni.startPlusAni();
						this.startItween();
					});
				} else {
					_isAnimationNow = false;
				}

				if(!isCross) {
					int prevStar = _prevCoin / 100;
					int targetStar = _targetCoin / 100;
					if(prevStar != targetStar) {
						_starAni.startPlusAni(targetStar.ToString());
					}
				} else {
					_isWaitStarAnimation = true;
				}

				if(C.GM().eSceneState != csGameManager.SceneState.STORY) {
					C.GM().SoundMgr.play("Project/Thief/Sound/SE_GAME_003");
				}

			} else {
				int val = _targetCoin / 100;
				_starAni.setStarCount (val.ToString());
				this.evUpdate (1);
				_isAnimationNow = false;
			}
		}
	}

	private void startItween() {
		// Stops any running tween so that two tweens never drive evUpdate at once.
		iTween.Stop(this.gameObject);
		iTweenManager.PlayWithHashTable(
			string.Empty, 0, 1, kDuration,
			0,
			"evUpdate", iTween.EaseType.easeOutQuad.ToString(), iTween.LoopType.none,
			this.gameObject, "evEnd", this.gameObject);
	}

	private void evUpdate(float val) {
		int prev = _prevCoin % 100;
		int target = _targetCoin % 100;
		if(target < prev) {
			target += 100;
		}

		// For a wrap, target is raised by 100. With prev 80, target 130 and val 0.5, result is 105
		// and coin is 5, so the slider shows 0.05; because 5 < 80, the deferred star animation
		// fires.
		int result = Mathf.CeilToInt(prev + (target - prev) * val);
		int coin = result % 100;
		_sliderHoshikuzu.value = coin / 100f;

        if (percentageLabel != null)
        {
            percentageLabel.text = "" + coin;
        }

		if(_isWaitStarAnimation && coin < prev) {
			_isWaitStarAnimation = false;
			int targetStar = _targetCoin / 100;
			_starAni.startPlusAni(targetStar.ToString());
		}
	}

	private void evEnd() {
		_isAnimationNow = false;
		_barAni.stopPlusAni();
	}
}
