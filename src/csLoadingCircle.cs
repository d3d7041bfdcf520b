/*
 * Rotates about Z from a static turn fraction shared by all instances. When _interval is positive,
 * the angle snaps down to multiples of it, for a ticking spinner.
 */
using UnityEngine;

public class csLoadingCircle : MonoBehaviour
{

    [SerializeField] UISprite _sprite;

    [SerializeField] float _rotateSpeed = 1.0f; //【秒/1倍】
    [SerializeField] int _interval = 45;

    static float _deg = 0;

    void Update()
    {
       Quaternion eular = this.gameObject.transform.localRotation;
       _deg += _rotateSpeed * Time.deltaTime;
       if (1f < _deg) _deg += -1f;

       float nowRotZ = 360f * _deg;
       if (0 < _interval)
       {
           // Example: 100 degrees with interval 45 becomes (100/45)·45 = 90.
           nowRotZ = (int)((int)nowRotZ / _interval) * _interval;
       }

       this.gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, nowRotZ);
    }

}
