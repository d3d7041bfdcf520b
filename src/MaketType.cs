/*
 * Platform kinds, with None fixed at 0 and the rest counting up to 3.
 */
using UnityEngine;

public enum MaketType
{
    None = 0,
    ANDROID,
    IPHONE,
    PC
}
