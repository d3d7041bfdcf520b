using UnityEngine;

public enum StoryType : byte
{
}
