/*
 * Empty component type with no fields or behavior of its own.
 */
using UnityEngine;

public class csStoryMapThiefSubListItem : MonoBehaviour
{
}
