/*
 * Fades the attached texture toward 0.30 alpha while the label has text, and toward 0 when it is
 * empty. Alpha changes at one unit per second, so a full fade takes about 0.3 s.
 */
using UnityEngine;

public class csLoadingLabelBG : MonoBehaviour
{
    [SerializeField] UILabel _label;

    const float kMax = 0.30f;
    const float kAlphaSpeed = 1f;

    UITexture _tex;

    void Awake()
    {
        _tex = gameObject.GetComponent<UITexture>();
    }

    void Update()
    {
        // Does nothing when either the texture or the label is missing.
        if (ReferenceEquals(_tex, null) ||
            ReferenceEquals(_label, null))
        {
            return;
        }

        if (!string.IsNullOrEmpty(_label.text))
        {
            //あった
            if (_tex.alpha < kMax)
            {
                _tex.alpha += Time.deltaTime * kAlphaSpeed;
                if (_tex.alpha > kMax)
                {
                    _tex.alpha = kMax;
                }
            }
        }
        else
        {
            //ない
            if (_tex.alpha > 0f)
            {
                _tex.alpha -= Time.deltaTime * kAlphaSpeed;
                if (_tex.alpha < 0f)
                {
                    _tex.alpha = 0f;
                }
            }
        }
    }
}
