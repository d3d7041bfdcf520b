/*
 * Scrolls a story map by drag and tilts the view by device gyro. Each frame, Update decays drag
 * momentum and replaces it with the drag delta while the button is held. It also cancels any step
 * that would leave the map bounds and turns the gyro attitude into a clamped angle.
 * UpdateCameraTransform then places this object from the scroll position, pitching it steeply near
 * the top of the map. It also applies the gyro angle to the camera and the light.
 */
using UnityEngine;

/// <summary>
/// 座標と回転を叩きながら出来た処理
/// </summary>
public class csStoryMapCameraController : MonoBehaviour {

    private static readonly float SC_W = C.kSC_WIDTH;
    private static readonly float SC_H = C.kSC_HEIGHT;

    private const float MOVE_ADD_X = 200.0f;
    private const float MOVE_ADD_Y = 500.0f;

    /// <summary>左端の値</summary>
    private const float LEFT_VALUE = 0.0f;

    /// <summary>上部位置へ付く値 画像の座標に依存する</summary>
    private const float TOP_VALUE = 0.0f;

    /// <summary>右端の値</summary>
    private const float RIGHT_VALUE = 2380.0f;

    /// <summary>下部位置へ付く値 画像の座標に依存する</summary>
    private const float BOTTOM_VALUE = 1940.0f;

    /// <summary>角度を付け始める位置の割合 0.0f で最初からカメラを角度を付ける</summary>
    private const float ROTATE_MOVE_H_RAITO = 0.1f;

    /// <summary>画面移動がこの割合を超えた場合はスクリプトで制御しない</summary>
    private const float MAX_ROTATE_RAITO = 0.2f;

    /// <summary>カメラを動かさないデフォルトの角度</summary>
    private const float MIN_CAMERA_ROTATE = 1.0f;

    /// <summary>最大の角度</summary>
    private const float MAX_CAMERA_ROTATE = 88.0f;

    /// <summary>カメラ開始の座標</summary>
    private const float CAMERA_TOP = 350.0f;

    /// <summary>カメラの移動距離 最大角度時に止まるように逆算する</summary>
    private const float CAMERA_MOVE_H = 1200.0f;

    [SerializeField]
    private Camera _camera;

    [SerializeField]
    private GameObject _objLight;

    /// <summary>
    /// 現在の座標
    /// </summary>
    private Vector2 _pos;
    private Vector2 startPos;
    /// <summary>
    /// Per-frame scroll step, kept across frames as momentum after release.
    /// </summary>
    private Vector2 move;
    [SerializeField]
    private Vector2 _moveFriction = new Vector2( 0.91f, 0.94f );

    private Quaternion startGyroPos;

    [SerializeField]
    private Vector3 gyroPos;
    private const float GYRO_MAX_ROTATION = 10.0f;

    void Start() {
        this._pos.x = 0;
        this._pos.y = 0;

        this.move.x = 0;
        this.move.y = 0;


        Input.gyro.enabled = true;
        this.startGyroPos = Quaternion.identity;
    }

    void Update() {
        // Friction runs before input, so a held drag overwrites it; after release a step of 10
        // falls to 9.1, 8.28 and so on, and snaps to 0 once under 3 on x (2 on y).
        this.move.x *= this._moveFriction.x;
        this.move.y *= this._moveFriction.y;

        if ( Mathf.Abs( this.move.x ) < 3.0f ) {
            this.move.x = 0.0f;
        }

        if ( Mathf.Abs( this.move.y ) < 2.0f ) {
            this.move.y = 0.0f;
        }


        // --- タッチ処理 ---
        if ( Input.GetMouseButtonDown( 0 ) ) {
            startPos = ( Vector2 )Input.mousePosition;
            this.move.x = 0.0f;
            this.move.y = 0.0f;

        } else if ( Input.GetMouseButton( 0 ) ) {
            // Dragging 20 pixels right gives move.x = -18, so the map moves the opposite way;
            // startPos is reset so each frame uses only that frame's delta.
            this.move.x = -( Input.mousePosition.x - startPos.x ) * 0.9f;
            this.move.y = ( Input.mousePosition.y - startPos.y ) * 0.9f;

            startPos = ( Vector2 )Input.mousePosition;

        } else if ( Input.GetMouseButtonUp( 0 ) ) {
            startPos = Vector2.zero;
        }

        // --- 画面外に出ないようにする ---
        if ( this._pos.x + this.move.x < LEFT_VALUE ) {
            this.move.x = 0.0f;

        } else if ( RIGHT_VALUE - SC_W < this._pos.x + this.move.x ) {
            this.move.x = 0.0f;
        }

        if ( this._pos.y + this.move.y < TOP_VALUE ) {
            this.move.y = 0.0f;

        } else if ( BOTTOM_VALUE - SC_H < this._pos.y + move.y ) {
            this.move.y = 0.0f;
        }

        // Starting from 0, _pos thus stays within 0..RIGHT_VALUE-SC_W on x and
        // 0..BOTTOM_VALUE-SC_H on y.
        this._pos.x += this.move.x;
        this._pos.y += this.move.y;


        // --- カメラ回転 ---
        {
            var rot = Input.gyro.attitude;

            if ( csOrientChekcer.IsPortrait == true ) {
                // startGyroPos is the identity, whose x, y and z are 0, so each angle is the
                // negated attitude component times 10; portrait swaps the x and y components.
                this.gyroPos.x = ( this.startGyroPos.y - rot.y ) * GYRO_MAX_ROTATION;   // 縦長はy軸を足しとく

                this.gyroPos.y = ( this.startGyroPos.x - rot.x ) * GYRO_MAX_ROTATION;   // 縦長はx軸を足しとく

                this.gyroPos.z = ( this.startGyroPos.z - rot.z ) * GYRO_MAX_ROTATION;

            } else {
                this.gyroPos.x = ( this.startGyroPos.x - rot.x ) * GYRO_MAX_ROTATION;

                this.gyroPos.y = ( this.startGyroPos.y - rot.y ) * GYRO_MAX_ROTATION;

                this.gyroPos.z = ( this.startGyroPos.z - rot.z ) * GYRO_MAX_ROTATION;
            }

            // ---
            if ( GYRO_MAX_ROTATION < gyroPos.x ) {
                gyroPos.x = GYRO_MAX_ROTATION;

            } else if ( gyroPos.x < -GYRO_MAX_ROTATION ) {
                gyroPos.x = -GYRO_MAX_ROTATION;
            }

            if ( GYRO_MAX_ROTATION < gyroPos.y ) {
                gyroPos.y = GYRO_MAX_ROTATION;

            } else if ( gyroPos.y < -GYRO_MAX_ROTATION ) {
                gyroPos.y = -GYRO_MAX_ROTATION;
            }

            if ( GYRO_MAX_ROTATION < gyroPos.z ) {
                gyroPos.z = GYRO_MAX_ROTATION;

            } else if ( gyroPos.z < -GYRO_MAX_ROTATION ) {
                gyroPos.z = -GYRO_MAX_ROTATION;
            }
        }

        this.UpdateCameraTransform();
    }

    private void UpdateCameraTransform() {

        var p = this.gameObject.transform.localPosition;
        p.x = this._pos.x;

        // Share of the vertical scroll range: 0 at the top, 1 at the bottom.
        var raito = this._pos.y / ( BOTTOM_VALUE - SC_H );

        // In the top fifth the pitch falls linearly from 89 degrees at raito 0 to 1 degree at 0.2
        // (45 at 0.1); beyond that it stays at 1. Height falls by 1200 across the whole range in
        // both branches, so at raito 0.5 y is 350 - 600 = -250.
        if ( raito < MAX_ROTATE_RAITO ) {
            var a = 1.0f - ( raito / MAX_ROTATE_RAITO );
            var r = MIN_CAMERA_ROTATE + ( MAX_CAMERA_ROTATE * a );

            this.gameObject.transform.rotation = Quaternion.Euler( r, 0.0f, 0.0f );
            p.y = CAMERA_TOP - ( raito * CAMERA_MOVE_H );

        } else {
            var r = MIN_CAMERA_ROTATE;
            this.gameObject.transform.rotation = Quaternion.Euler( r, 0.0f, 0.0f );

            var a = ( raito - MAX_ROTATE_RAITO ) / ( 1 - MAX_ROTATE_RAITO );
            p.y = CAMERA_TOP - ( raito * CAMERA_MOVE_H );
        }

        this.gameObject.transform.localPosition = p;

        // --- カメラ回転 ---
        this._camera.transform.localRotation = Quaternion.Euler( this.gyroPos.x, this.gyroPos.y, 0 );
        // The light follows this object's x and y and takes the same gyro angle as the camera.
        this._objLight.transform.localPosition = new Vector3( p.x, p.y, this._objLight.transform.localPosition.z );
        this._objLight.transform.localRotation = Quaternion.Euler( this.gyroPos.x, this.gyroPos.y, 0 );
    }
}
