using System;
using UnityEngine;
/// <summary>
/// 유틸 클래스
/// </summary>
public class csUtil {
    /// <summary>
    /// Reference resolution of 480x800, used by GetResolusion to scale against the actual screen.
    /// </summary>
    private Vector2 v_defaultScreen = new Vector2(480, 800);

    private Vector2 v2_shakeOrigin;
    private float f_particleTime;
    private float f_shakeTime;
    private GameObject go_shake;
    private ParticleEmitter pem;

    public csUtil() {
    }
    ~csUtil() {
        go_shake = null;
        pem = null;
    }

    /// <summary>
    /// Must be called every frame by the owner, since this class is not a MonoBehaviour and gets no
    /// Update of its own.
    /// </summary>
    public void Update() {

        // Zero means no particle timer is running; emission is stopped 3 seconds after
        // PlayParticle(pe, true).
        if (f_particleTime != 0) {
            if (Time.time - f_particleTime > 3) {
                f_particleTime = 0;
                PlayParticle(pem, false);
            }
        }
        if (f_shakeTime != 0) {
            // Restores the origin before each jitter so random offsets never accumulate and the
            // object stays within ±0.02 of its origin.
            go_shake.transform.position = new Vector3(v2_shakeOrigin.x, v2_shakeOrigin.y, go_shake.transform.position.z);
            ShakeGUI(go_shake);

            // After 1 second the shake ends and the object is put back exactly on its origin.
            if (Time.time - f_shakeTime > 1) {
                f_shakeTime = 0;
                go_shake.transform.position = new Vector3(v2_shakeOrigin.x, v2_shakeOrigin.y, go_shake.transform.position.z);
                v2_shakeOrigin = Vector2.zero;
            }
        }
    }
    /// <summary>
    /// 파티클 멈추는 체크를 해준다.
    /// </summary>
    public void UpdateParticle() {
        // Throws if no emitter was ever started, because pem is only set by PlayParticle(pe,
        // true).
        PlayParticle(pem, false);
    }
    /// <summary>
    /// 갈 곳에 대한 좌표를 화면 비율로 변환하여 주는 함수
    /// </summary>
    /// <param name="go"></param>
    /// <param name="targetPos"></param>
    /// <returns></returns>
    public Vector2 MoveGUI(GameObject go, Vector2 targetPos) {

        // Converts pixels to 0..1 screen fractions, e.g. (240, 400) on a 480x800 screen gives
        // (0.5, 0.5).
        return new Vector2(targetPos.x / Screen.width, targetPos.y / Screen.height);
    }
    /// <summary>
    /// 갈 곳에 대한 좌표와 프레임을 고려하여 이동량을 화면비율로 변환하여 리턴하는 함수
    /// </summary>
    /// <param name="go"></param>
    /// <param name="targetPos"></param>
    /// <returns></returns>
    public Vector2 MoveFrameGUI(GameObject go, Vector2 targetPos) {
        // The object's position is taken as a screen fraction and turned into pixels before the
        // difference is taken.
        Vector2 pos = new Vector2(Screen.width * go.transform.position.x, Screen.height * go.transform.position.y);

        // Moves a deltaTime share of the remaining distance per frame, so motion slows as it nears
        // the target.
        return new Vector2((targetPos.x - pos.x) * Time.deltaTime / Screen.width,
                            (targetPos.y - pos.y) * Time.deltaTime / Screen.height);
    }
    /// <summary>
    /// 화면비율을 좌표로 바꾸어 주는 함수
    /// </summary>
    /// <param name="screen"></param>
    /// <returns></returns>
    public Vector2 ScreenToCoord(Vector2 screen) {
        return new Vector2(Screen.width * screen.x, Screen.height * screen.y);
    }
    /// <summary>
    /// 좌표를 화면 비율으로 바꾸어 주는 함수
    /// (화면 비율 필요할시)Vector3.x값 받아 사용
    /// </summary>
    /// <param name="coord"></param>
    /// <returns></returns>
    public Vector2 CoordToScreen(Vector2 coord) {
        // Guards against division by zero when the screen size is not yet known.
        if (Screen.width > 0 && Screen.height > 0) {
            return new Vector2(coord.x / Screen.width, coord.y / Screen.height);
        }
        else {
            return new Vector2(0, 0);
        }
    }

    public void ShakeGUI(GameObject go) {
        
        // Only the first call of a shake records the origin and start time; later calls reuse them
        // until Update clears f_shakeTime.
        if (f_shakeTime == 0) {
            f_shakeTime = Time.time;
            v2_shakeOrigin = new Vector2(go.transform.position.x, go.transform.position.y);
            go_shake = go;
        }

        go.transform.position = new Vector3(v2_shakeOrigin.x + UnityEngine.Random.Range(-0.02f, 0.02f),
                                            v2_shakeOrigin.y + UnityEngine.Random.Range(-0.02f, 0.02f),
                                            go.transform.position.z);
    }
    /// <summary>
    /// 텍스처 이미지 바뀜
    /// </summary>
    /// <param name="go"></param>
    /// <param name="path"></param>
    public void ChangeTexture(GameObject go, string path) {
        Texture2D texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
        go.guiTexture.texture = texture;
    }
    /// <summary>
    /// 파티클 가동
    /// </summary>
    /// <param name="pe"></param>
    /// <param name="play"></param>
    public void PlayParticle(ParticleEmitter pe, bool play) {
        if (play) {
            // Starting emission also arms the 3 second auto-stop checked in Update.
            f_particleTime = Time.time;
            pe.emit = true;
            pem = pe;
        }
        else {
            pe.emit = false;
        }

    }
    /// <summary>
    /// 완전히 검어질때까지 작동
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public bool FadeToBlack(GameObject go) {
        // Each channel loses 0.2 per second, so a full-white texture takes about 5 seconds to
        // reach black.
        float fadeTime = Time.deltaTime * 0.2f;
        Color col = new Color(go.guiTexture.color.r, go.guiTexture.color.g, go.guiTexture.color.b, go.guiTexture.color.a);
        // A channel at or below one step is left as is rather than going negative.
        if (col.r > fadeTime) {
            col.r -= fadeTime;
        }
        if (col.g > fadeTime) {
            col.g -= fadeTime;
        }
        if (col.b > fadeTime) {
            col.b -= fadeTime;
        }
        go.guiTexture.color = new Color(col.r, col.g, col.b, col.a);
        // Returns true once every channel is under one frame's step; alpha is never changed.
        if (col.r < fadeTime && col.g < fadeTime && col.b < fadeTime) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 색을 직접 바꾸어준다.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="color"></param>
    public void FadeColor(GameObject go, Color color) {
        if (go != null) {
            go.guiTexture.color = new Color(color.r, color.g, color.b, color.a);
        }
    }
    /// <summary>
    /// 0.5f~1.5f
    /// </summary>
    /// <param name="go"></param>
    /// <param name="scale"></param>
    public void ChangeScale(GameObject go, float scale) {
        // Scales the current size, so repeated calls compound, e.g. 0.5 twice gives a quarter
        // size.
        float sw = go.guiTexture.pixelInset.width * scale;
        float sh = go.guiTexture.pixelInset.height * scale;

        // The inset is re-centred on the object's position after scaling.
        go.guiTexture.pixelInset = new Rect(-(sw * 0.5f), -(sh * 0.5f), sw, sh);
    }
    /// <summary>
    /// 기본 화면 대비 비율
    /// </summary>
    /// <returns></returns>
    public Vector2 GetResolusion() {
        Vector2 v = Vector2.zero;
        // Values above 1 mean the real screen is smaller than the reference, e.g. a 240x400 screen
        // gives (2, 2).
        v = new Vector2(v_defaultScreen.x / Screen.width, v_defaultScreen.y / Screen.height);
        return v;
    }
    /// <summary>
    /// 컴포넌트 추가로
    /// 각 이미지가 중심으로부터 어떤 좌표에 있어야 하는가?
    /// </summary>
    /// <param name="vtype">0.center,1.left,2.right</param>
    /// <param name="htype">0.center,1.top,2.bottom</param>
    public void InitGUI(GameObject go, Vector2 scale, byte vtype, byte htype) {
        Vector2 pixl = new Vector2(go.guiTexture.pixelInset.width * scale.x, go.guiTexture.pixelInset.height * scale.y);
        // Defaults to centring the image on its position; the switches below override per axis.
        Vector2 pos = new Vector2(-(pixl.x / 2), -(pixl.y / 2));

        switch (vtype) {
            case 0:
                break;
            case 1:
                pos.x = 0;
                break;
            case 2:
                // Puts the right edge on the position.
                pos.x = -pixl.x;
                break;
        }

        switch (htype) {
            case 0:
                break;
            case 1:
                pos.y = 0;
                break;
            case 2:
                // Puts the inset's far y edge on the position.
                pos.y = -pixl.y;
                break;
        }

        go.guiTexture.pixelInset = new Rect(pos.x, pos.y, pixl.x, pixl.y);
    }

    /// <summary>
    /// 마우스 충돌 체크
    /// </summary>
    /// <param name="go"></param>
    /// <param name="mousePos"></param>
    /// <returns></returns>
    public bool BtnCheck(GameObject go, Vector3 mousePos) {
        // Hit-testing is in pixel space, with the object position converted from a screen
        // fraction.
        Vector2 pos = new Vector2(Screen.width * go.guiTexture.transform.position.x, Screen.height * go.guiTexture.transform.position.y);
        Rect rt = new Rect(go.guiTexture.pixelInset.x + pos.x, go.guiTexture.pixelInset.y + pos.y, go.guiTexture.pixelInset.width, go.guiTexture.pixelInset.height);
        //충돌시
        if (mousePos.x > rt.x &&
            mousePos.x < rt.x + rt.width &&
            mousePos.y > rt.y &&
            mousePos.y < rt.y + rt.height) {
            //컬러와 클릭 함수 반환
            go.guiTexture.color = new Color(1, 0, 0);
            // A hover alone only tints red; true is returned only on the frame the button goes
            // down.
            if (Input.GetButtonDown("Fire1")) {
                return true;
            }
            return false;
        }
        // Grey tint marks the not-hovered state and is reapplied every call.
        go.guiTexture.color = new Color(0.5f, 0.5f, 0.5f);

        return false;
    }
    /// <summary>
    /// 클릭 영역 체크
    /// </summary>
    /// <param name="rt"></param>
    /// <param name="mousePt"></param>
    /// <returns></returns>
    public bool CheckIn(Rect rt, Vector3 mousePt) {
        // The rect is in top-down GUI coordinates while mousePt is bottom-up, so y is flipped
        // through Screen.height.
        if (rt.x < mousePt.x &&
                    rt.x + rt.width > mousePt.x &&
                    Screen.height - rt.y > mousePt.y &&
                    Screen.height - (rt.y + rt.height) < mousePt.y) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 움직일 수 있는 힘을 구해봅니다.
    /// </summary>
    /// <param name="cur"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    public Vector2 GetMoveForce(Vector2 cur, Vector2 target) {
        float x = target.x - cur.x;
        float y = target.y - cur.y;
        // z is zero when cur equals target, and the division then yields NaN components.
        float z = Mathf.Sqrt(x * x + y * y);

        // Returns a unit direction, e.g. from (0,0) to (3,4) gives (0.6, 0.8).
        return new Vector2(x / z, y / z);
    }
    /// <summary>
    /// 기준점으로 부터 원하는 바를 가면 화면의 비율이 어떻게 되냐?
    /// </summary>
    /// <param name="point"></param>
    /// <param name="len"></param>
    /// <returns></returns>
    public float STUDot(float point, float len) {
        return point + len;
    }
    /// <summary>
    /// 기준점으로 부터 원하는 바를 가면 화면의 비율이 어떻게 되냐?
    /// </summary>
    /// <param name="point"></param>
    /// <param name="len"></param>
    /// <returns></returns>
    public float S2UPercent(float point, float len, int screen) {
        return (point + len) / screen;
    }
    /// <summary>
    /// 원래 자리에서 얼만큼 움직여야 하냐?
    /// </summary>
    /// <param name="source"></param>
    /// <param name="target"></param>
    /// <param name="percent"></param>
    /// <returns></returns>
    public Vector2 transform(Vector2 source, Vector2 target, float percent) {
        // Returns an offset from source, not a position, e.g. source 0, target 10, percent 0.3
        // gives 3.
        return new Vector2(Mathf.Lerp(source.x, target.x, percent) - source.x, Mathf.Lerp(source.y, target.y, percent) - source.y);
    }
    /// <summary>
    /// go에다가 object를 받아 + 붙여줌
    /// </summary>
    /// <param name="go"></param>
    public void SetParentObject(ref GameObject go, string parentName) {
        GameObject parent = GameObject.Find(parentName);
        go.transform.parent = parent.transform;
    }

    /// <summary>
    /// obj 밑에 쭈루룩 레이어를 거는것
    /// </summary>
    /// <param name="newLayer"></param>
    /// <returns></returns>
    public void SetLayerRecursively(GameObject obj, int newLayer) {
        if (null == obj) {
            return;
        }

        // Sets the root first, then each child and all of its descendants.
        obj.layer = newLayer;

        foreach (Transform child in obj.transform) {
            if (null == child) {
                continue;
            }
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    public GameObject CreateEmptyGUITexture() {
        GameObject go = new GameObject();
        go.AddComponent("GUITexture");
        return go;
    }

    //이미지 만들기
    public Texture2D CreateTexture(string texturePath) {
        return (Texture2D)Resources.Load(texturePath, typeof(Texture2D));
    }

    //폰트 만들기
    public Font CreateFont(string fontPath) {
        return (Font)Resources.Load(fontPath, typeof(Font));
    }

    public AudioClip CreateAudio(string audioPath) {
        return (Resources.Load(audioPath, typeof(AudioClip))) as AudioClip;
    }

    public string ReplaceString(string str, string fromStr, string toStr) {
        return str.Replace(fromStr, toStr);
    }

    public void DrawTextOutLine(Rect rt, String str) {
        // Uses a 2 pixel black outline behind white text.
        DrawTextOutLine(rt, str, 2, Color.black, Color.white);
    }

    public void DrawTextOutLine(Rect rt, String str, byte offset, Color bcol, Color fcol) {
        // Four copies shifted by offset in each direction form the outline; the centred copy is
        // drawn last so it sits on top.
        GUI.color = bcol;
        GUI.Label(new Rect(rt.x + offset, rt.y, rt.width, rt.height), str);
        GUI.Label(new Rect(rt.x, rt.y - offset, rt.width, rt.height), str);
        GUI.Label(new Rect(rt.x - offset, rt.y, rt.width, rt.height), str);
        GUI.Label(new Rect(rt.x, rt.y + offset, rt.width, rt.height), str);
        GUI.color = fcol;
        GUI.Label(new Rect(rt.x, rt.y, rt.width, rt.height), str);
    }

    public void DrawTextShadow(Rect rt, String str) {
        // Shadow is drawn first, 2 pixels down and right, so the main text covers it.
        GUI.color = Color.black;
        GUI.Label(new Rect(rt.x + 2, rt.y + 2, rt.width, rt.height), str);
        GUI.color = Color.white;
        GUI.Label(new Rect(rt.x, rt.y, rt.width, rt.height), str);
    }

    //콤마
    public string comma(int number) {
        return comma((double)number);
    }
    public string comma(double number) {
        // Formats with group separators and no decimals, e.g. 1234567 gives 1,234,567 under an
        // English culture.
        return String.Format("{0:n0}", number);
    }

    public Texture2D makeGrey(Texture2D origin) {
        Texture2D grey = new Texture2D(origin.width, origin.height);
        for (int i = 0 ; i < origin.height ; ++i) {
            for (int j = 0 ; j < origin.width ; ++j) {
                Color color = origin.GetPixel(j, i);
                // Weights 0.2126, 0.7152 and 0.0722 are the Rec. 709 luminance factors and sum to
                // 1, so white stays white.
                float red = color.r * 0.2126f;
                float blue = color.g * 0.7152f;
                float green = color.b * 0.0722f;
                float sum = red + blue + green;
                // Alpha is copied unchanged so transparent areas stay transparent.
                grey.SetPixel(j, i, new Color(sum, sum, sum, color.a));
            }
        }
        // Pixel writes only reach the GPU after Apply.
        grey.Apply();
        return grey;
    }

    /// <summary>
    /// 입력받은 값을 감속해서 리턴합니다.
    /// </summary>
    public float Deceleration(float input)
    {
        // Below 0.1 the value snaps to zero so repeated halving ends instead of shrinking forever.
        if (input < 0.1f)
            return 0f;
        return input * 0.5f;
    }

    /// <summary>
    /// 이미지를 복사하여 해당 크기만큼 텍스쳐화하여 리턴합니다. 
    /// </summary>
    /// <param name="source"></param>
    /// <param name="size"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Texture2D CreateClipImage(Texture2D source, Vector2 size, Vector2 pos) {
        Texture2D tex = new Texture2D((int)size.x, (int)size.y);
        // The source texture must be readable and the rect must lie within its bounds.
        Color[] clipPixel = source.GetPixels((int)pos.x, (int)pos.y, (int)size.x, (int)size.y);

        tex.SetPixels(clipPixel);
        tex.Apply();

        return tex;
    }

    /// <summary>
    /// 주어진 좌표를 기준으로 주어진 축을 회전시킴
    /// </summary>
    /// <param name="point"></param>
    /// <param name="axis"></param>
    /// <param name="angle"></param>
    /// <returns></returns>
    public Vector2 RotateAround(Vector2 point, Vector2 axis, float angle) {
        // Rotates the offset from axis to point and adds it back to axis.
        Vector2 v = RotateAround(new Vector2(point.x - axis.x, point.y - axis.y), angle);

        return axis + v;
    }
    /// <summary>
    /// 주어진 좌표를 회전시킴
    /// </summary>
    /// <param name="point"></param>
    /// <param name="angle"></param>
    /// <returns></returns>
    public Vector2 RotateAround(Vector2 point, float angle) {
        // Rotation is about the z axis, in degrees, counter-clockwise for positive angles.
        Quaternion q = Quaternion.AngleAxis(angle, new Vector3(0, 0, 1));

        Vector3 v = q * new Vector3(point.x, point.y, 0);

        return new Vector2(v.x, v.y);
    }

    public void DrawPiece(Rect rt, byte piece, Texture2D texCard) {
        // The texture is treated as a 3x3 grid; piece 0..8 picks column piece % 3 and row piece /
        // 3, e.g. piece 5 is column 2, row 1.
        Rect innerRect = new Rect(-(rt.width * Mathf.Ceil(piece % 3)), -(rt.height * Mathf.Ceil(piece / 3)), rt.width * 3, rt.height * 3);

        // The group clips drawing to rt so only the selected cell shows.
        GUI.BeginGroup(rt);
        if(null != texCard) {
            GUI.DrawTexture(innerRect, texCard);
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// 문자열을 짤라서 뒤에 ...을 붙여 리턴한다. 
    /// 문자열을 자르면 이상한 문자가 생기는 경우가 생김... ios 쪽
    /// </summary>
    /// <param name="str"></param>
    /// <param name="maxlen"></param>
    /// <returns></returns>
    public string CutString(string str, int maxlen) {
        string cutStr = str;

        if (cutStr.Length > maxlen) {
            // The result can be up to three characters longer than maxlen because of the added
            // ellipsis.
            cutStr = str.Remove(maxlen) + "...";
        }
        return cutStr;
    }
}
