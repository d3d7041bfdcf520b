// Stands in for NGUI (the UI toolkit): UIWidgetContainer, the base of NGUI's containers and controls.
// Written for this project from its callers.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour {}
