// Stands in for NGUI (the UI toolkit): UIFont, a bitmap font (nothing is drawn here).
// Written for this project from its callers.
using UnityEngine;

public class UIFont : MonoBehaviour {}
