/*
 * Shows a mini character at a season-specific position and steps it through a random list of
 * message rows. Showing runs in a coroutine that waits until the character is fully hidden.
 * Switching seasons first stops running coroutines and hides the current character. Each
 * finished-message event either retries after a second while the character can move, or advances
 * to the next row. Hiding clears the stored season and waits for the character to finish
 * appearing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csMiniCharaManager : MonoBehaviour {
    [SerializeField]
    private csMiniChara _miniChara;

    private List<csMapMiniParser.RowData> _list;
    private string _seasonId;
    private bool _isVisibleChara;
    private int _index = -1;
    /// <summary>
    /// Indexed by the parsed enum value, so entry 0 belongs to season_02 and entry 3 to season_05.
    /// </summary>
    private Vector3[] _seasonPos = new Vector3[] {
        new Vector3( 1175.0f, -107.0f, 0.0f ),
        new Vector3( 1160.0f, -120.0f, 0.0f ),
        new Vector3( 1160.0f, 85.0f, 0.0f ),
        new Vector3( 1130.0f, 57.0f, 0.0f )
    };

    enum SeasonIdParseType {
        None = -1,
        season_02 = 0,
        season_03,
        season_04,
        season_05
    }

    private IEnumerator show() {
        yield return null;
    }

    void Start() {
        this._miniChara.evFinishedShowMessage += this.evFinishedShowMessage;

        var gm = C.GM();

        if (gm == null) {
            return;
        }
    }

    void OnDestroy() {
        this._miniChara.evFinishedShowMessage -= this.evFinishedShowMessage;
    }

    /// <summary>
    /// ミニキャラを表示する
    /// </summary>
    public void showCharWithSeasonId( string seasonId ) {
        // _seasonId is stored before the coroutine starts because waitShowChara reads it after its
        // wait; a repeat call with the same id does nothing.
        if ( string.IsNullOrEmpty( this._seasonId ) == true ) {
            this._seasonId = seasonId;
            base.StartCoroutine( this.waitShowChara() );

        } else {
            if ( this._seasonId.Equals( seasonId ) ) {
                return;
            }

            this._seasonId = seasonId;
            base.StopAllCoroutines();
            this._miniChara.hideChara();
            base.StartCoroutine( this.waitShowChara() );
        }
    }

    /// <summary>
    /// ミニキャラを非表示
    /// </summary>
    public void hideChara() {
        this._seasonId = null;
        // Clearing _seasonId makes the next show call take the first branch, so even the same id
        // is shown again.
        base.StartCoroutine( this.waitHideChara() );
    }

    private IEnumerator waitShowChara() {
        // Waiting here lets the hide requested on a season switch finish before the new row
        // appears.
        while ( this._miniChara.CharaShowStatus != csMiniChara.ShowStatus.None &&
                this._miniChara.CharaShowStatus != csMiniChara.ShowStatus.Hide ) {
            yield return null;
        }

        var type = SeasonIdParseType.None;

        try {
            // An id of "03" gives season_03 = 1 and position (1160, -120); an unknown id throws
            // ArgumentException and falls back to None.
            type = ( SeasonIdParseType )Enum.Parse( typeof( SeasonIdParseType ), "season_" + this._seasonId );
        } catch ( ArgumentException ) {
            type = SeasonIdParseType.None;
        }

        var isSetPosition = false;

        if ( type != SeasonIdParseType.None ) {
            var index = ( int )type;

            if ( index < this._seasonPos.Length ) {
                this._miniChara.transform.localPosition = this._seasonPos[ index ];
                isSetPosition = true;
            }
        }

        if ( isSetPosition == true ) {
            this._list = C.GM().StrMgr.MapMini.getRandomRowList( this._seasonId );

            if ( this._list != null && this._list.Count > 0 ) {
                this._index = 0;
                this._miniChara.showChara( this._list[ 0 ] );
            }

        } else {
            // Unknown seasons only move the character aside; no rows are loaded or shown.
            csAssistFunc.LocalTransformSetXAndY( this._miniChara.transform, -465.0f, 70.0f );
        }
    }

    private IEnumerator waitHideChara() {
        // MEMO: 非表示状態ならスキップ
        if ( this._miniChara.CharaShowStatus == csMiniChara.ShowStatus.None ||
             this._miniChara.CharaShowStatus == csMiniChara.ShowStatus.HideAnimation ||
             this._miniChara.CharaShowStatus == csMiniChara.ShowStatus.Hide ) {
            yield break;

        } else {
            // A character that is still appearing is hidden only once it reaches Show.
            while ( this._miniChara.CharaShowStatus != csMiniChara.ShowStatus.Show ) {
                yield return null;
            }

            this._miniChara.hideChara();
        }
    }

    private IEnumerator delayNextMessage() {
        yield return new WaitForSeconds( 1.0f );
        this.evFinishedShowMessage();
    }

    private void evFinishedShowMessage() {

        // While the character can move, the next row is held back and this handler runs again one
        // second later.
        if ( this._miniChara.IsMoveEnable == true ) {
            base.StartCoroutine( this.delayNextMessage() );
        } else {
            this._index++;

            // Past the last row nothing is set, so the final message stays.
            if ( this._index < this._list.Count ) {
                this._miniChara.setData( this._list[ this._index ] );
            }
        }
    }
}
