// Placeholder declarations of iTween's and the image effects' types, to be replaced by their stand-ins.
using UnityEngine;
public partial class iTween : MonoBehaviour {}
public class iTweenEvent : MonoBehaviour {}
public partial class iTween { public enum EaseType { linear, easeOutCubic, easeInCubic } public enum LoopType { none } }
public class ImageEffectBase : MonoBehaviour {}
