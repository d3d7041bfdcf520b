/*
 * Shows the doubt level as a row of orb sprites: the first DoubtOrbCnt orbs get the lit sprite
 * name and the rest the unlit one. It also gives out orb positions for other animations to aim at.
 */
using UnityEngine;

/**
 * 疑惑度のオーブ枚数を更新するクラス
 */
public class csStoryDoubtOrbs : csStoryUserStatusPartsBase {
    // ----------------------------------------------------
    // Serialize
    // ----------------------------------------------------
    [SerializeField]
    private UISprite[] _doubtOrbs;                 //疑惑度表示対象オーブ
    [SerializeField]
    private string _doubtOrbOn = "doubt_icon_on";   //オーブ点灯画像
    [SerializeField]
    private string _doubtOrbOff = "doubt_icon_off"; //オーブ消灯画像

    // 前回疑惑度点灯位置
    private int             _doubtOrbCnt;

    public csStoryDoubtOrbs()
    {

    }

    /**
     * 描画情報を参照する
     */
    public int DoubtOrbCnt
    {
        get { return _doubtOrbCnt; }
        // Setting the count does not redraw; call CommitView afterwards.
        set { _doubtOrbCnt = value; }
    }

    void Start ()
    {
        CommitView();
	}

    /**
     * ビューを更新する
     */
    public void CommitView()
    {
        for (int i = 0; i < _doubtOrbs.Length; ++i)
        {
            UISprite sp = _doubtOrbs[i];
            // Example: a count of 3 with five orbs lights orbs 0 to 2 and dims orbs 3 and 4.
            sp.spriteName = (i < _doubtOrbCnt) ? _doubtOrbOn : _doubtOrbOff;
        }
    }

    /**
     * 指定したオーブの中心位置（csDoubtAnimationのローカル座標系）を返す
     * @param idx オーブの数値
     */
    public Vector2 GetOrbCenter(int idx)
    {
        if (idx < 0)
        {
            idx = 0;
        }
        // A negative index gives the first orb; one past the end gives the last, so idx 7 with
        // five orbs returns orb 4.
        if (idx < _doubtOrbs.Length)
        {
            return new Vector2(_doubtOrbs[idx].gameObject.transform.localPosition.x, _doubtOrbs[idx].gameObject.transform.localPosition.y);
        }
        else
        {
            return new Vector2(_doubtOrbs[_doubtOrbs.Length - 1].gameObject.transform.localPosition.x, _doubtOrbs[_doubtOrbs.Length - 1].gameObject.transform.localPosition.y);
        }
    }

    /**
     * 現在の疑惑度に対応するオーブの中心位置を返す
     */
    public Vector2 GetCurrentOrbCenter()
    {
        // Orbs below the count are lit, so this is the next orb to light; a full row clamps to the
        // last orb.
        return GetOrbCenter(_doubtOrbCnt);
    }
}
