// Placeholder declarations of the other libraries' types, to be replaced by their stand-ins.
using UnityEngine;
public partial class iTween : MonoBehaviour {}
public class iTweenEvent : MonoBehaviour {}
public class JSONObject {}
public partial class SsSprite : MonoBehaviour {}
public class SsAnimation : ScriptableObject {}
public class SsPart {}
public class ImageEffectBase : MonoBehaviour {}
public class TreasureData {}
public class AdfurikunMovieRewardUtility : MonoBehaviour {}
namespace Prime31 { public class MonoBehaviourGUI : MonoBehaviour {} }
namespace com.adjust.sdk { public class AdjustEvent {} public class Adjust {} public class AdjustConfig {} }
public partial class iTween { public enum EaseType { linear, easeOutCubic, easeInCubic } public enum LoopType { none } }
public partial class EventDelegate { public delegate void Callback(); }
public partial class SsSprite { public delegate void AnimationCallback(SsSprite sprite); }
public static partial class NGUIText { public enum Alignment { Automatic } }
