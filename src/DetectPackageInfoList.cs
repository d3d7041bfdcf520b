/*
 * Declares enums for clear state, detection status, next-step type, page group and progress kind,
 * each starting at 0.
 */
using UnityEngine;

public enum ClearStatus
{
    None,  // 해제 안됨
    Clear, // 클리어함
    NoPlay, // 스토리 재생 안함
}

public enum DetectClearStatus
{
    None,
    Lock,
    Unread,
    Reading,
    Unsolving,
    Clear,
}

public enum DetectNextType
{
    Scene,
    Suspect,
    Liar,
}

public enum DetectPageGroupKind
{
    Main,
    Sub,
}

public enum DetectProgressKind
{
    Default,
    Package,
}
