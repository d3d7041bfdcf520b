/*
 * Steps a texture's horizontal UV offset through an 11-frame strip, advancing one frame each
 * _rotateSpeed seconds. Timers and offsets live in static three-slot arrays indexed by _index, so
 * each slot is shared by instances using it. Start timers differ by 0.06 s to stagger the slots.
 */
using UnityEngine;

public class csLoadingBird : MonoBehaviour
{

    [SerializeField] UITexture _tex;

    [SerializeField] int _index;

    [SerializeField] float _rotateSpeed = 0.2f; //【秒/1アニメ】

    float _delay = 0.06f;

    static float[] _timer = new float[3] { 0.00f, 0.00f - 0.06f, 0.00f - 0.12f };
    static float[] _x = new float[3];

    void Awake()
    {
        if (_tex == null) _tex = gameObject.GetComponent<UITexture>();
        _tex.uvRect = new Rect(_x[_index], _tex.uvRect.y, _tex.uvRect.width, _tex.uvRect.height);
    }
    void Update()
    {
       _timer[_index] += Time.deltaTime;
       if (_timer[_index] > _rotateSpeed)
       {
          _timer[_index] -= _rotateSpeed;
          // Each step moves 1/11 of the texture width; the offset returns to 0 once it reaches 1.
          _x[_index] += 1f / 11f;
          if (_x[_index] >= 1f)
          {
             _x[_index] = 0f;
          }
          _tex.uvRect = new Rect(_x[_index], _tex.uvRect.y, _tex.uvRect.width, _tex.uvRect.height);
       }
    }
}
