// Placeholder declarations of the other libraries' types, to be replaced by their stand-ins.
using UnityEngine;
public partial class SsSprite : MonoBehaviour {}
public class SsAnimation : ScriptableObject {}
public class SsPart {}
public class TreasureData {}
public class AdfurikunMovieRewardUtility : MonoBehaviour {}
namespace Prime31 { public class MonoBehaviourGUI : MonoBehaviour {} }
namespace com.adjust.sdk { public class AdjustEvent {} public class Adjust {} public class AdjustConfig {} }
public partial class SsSprite { public delegate void AnimationCallback(SsSprite sprite); }
