/*
 * Spins a card about Y from a static turn fraction shared by all instances. It swaps the front and
 * back sprite depths and visibility at 90 and 270 degrees, so the facing side shows. Each swap
 * rerolls a random speed offset that is added to the base speed.
 */
using UnityEngine;

public class csLoadingCard : MonoBehaviour
{
    private const float kAMOUNT_SPD = 0.1f;
    private const int kFRONT_DEPTH = 1201;
    private const int KBACK_DEPTH = 1200;


    static float sRotateY = 0;


    [SerializeField] UISprite _spriteFront;
    [SerializeField] UISprite _spriteBack;
    public float rotateX = 0;
    [SerializeField] float _rotateSpeed = 0.2f; //【秒/1倍】

    float mRanSpeed;

    public float rotateZ = -20;

    void Awake()
    {
        ResetSpeed(kAMOUNT_SPD);
    }

    void Update()
    {
        Quaternion eular = this.gameObject.transform.localRotation;
        sRotateY += (_rotateSpeed + mRanSpeed) * Time.deltaTime;
        // sRotateY is the fraction of a full turn; subtracting 1 keeps it near 0..1.
        if (1f < sRotateY) sRotateY += -1f;

        float nowRotY = 360f * sRotateY;

        this.gameObject.transform.localRotation = Quaternion.Euler(rotateX, nowRotY, rotateZ);

        SetDepth(nowRotY);
    }

    void SetDepth(float angleY)
    {
        // The front faces forward from 270 through 0 to 90 degrees.
        if (angleY < 90f || 270 <= angleY)
        {
            // Only runs on a side change, so the speed offset is rerolled once per flip.
            if (_spriteFront.depth != kFRONT_DEPTH && _spriteBack.depth != KBACK_DEPTH)
            {
                _spriteFront.depth = kFRONT_DEPTH;
                _spriteBack.depth = KBACK_DEPTH;
                ResetSpeed(kAMOUNT_SPD);
            }
        }
        else
        {
            if (_spriteFront.depth != KBACK_DEPTH && _spriteBack.depth != kFRONT_DEPTH)
            {
                _spriteFront.depth = KBACK_DEPTH;
                _spriteBack.depth = kFRONT_DEPTH;
                // The back side gets a negative offset, which slows the spin.
                ResetSpeed(-kAMOUNT_SPD);
            }
        }
        _spriteFront.gameObject.SetActive(_spriteFront.depth == kFRONT_DEPTH);
        _spriteBack.gameObject.SetActive(_spriteBack.depth == kFRONT_DEPTH);
    }

    void ResetSpeed(float spd)
    {
        mRanSpeed = spd * GetChaos(Random.Range(0f, 1f));
    }

    float GetChaos(float val)
    {
        // Examples: 0.25 maps to 0.25 + 2·0.0625 = 0.375; 0.75 maps to 0.75 − 0.125 = 0.625; 0
        // stays 0 and 1 stays 1.
        if (val < 0.5f) return val + 2f * val * val;
        return val - 2f * (1f - val) * (1f - val);
    }
}
