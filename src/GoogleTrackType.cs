/*
 * Google Analytics hit kinds: level, event, item purchase and timing.
 */
using UnityEngine;

public enum GoogleTrackType
{
    GALevel,
    GAEvent,
    GAPurchaseItem,
    GATiming
}
