/*
 * Option bit flags, each a distinct power of two, so they combine with OR.
 */
using UnityEngine;

public enum OptionParts
{
    BGM = 0x1,
    SE = 0x2,
    AutoTicket = 0x4,
    AutoPlay = 0x8,
    Vibe = 0x10,
    Push = 0x20,
    Skip = 0x40,
    RegistName = 0x80
}
