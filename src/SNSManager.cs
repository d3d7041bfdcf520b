/*
 * Social targets as combinable bit flags, plus delegates for error code with detail and success.
 */
using UnityEngine;

public enum SocialTypes
{
    Twitter = 0x1,
    Facebook = 0x2,
    Line = 0x4,
    Mail = 0x8,
    Review = 0x10
}

public delegate void OnError(string errorCode, string detail);
public delegate void OnSuccess();
