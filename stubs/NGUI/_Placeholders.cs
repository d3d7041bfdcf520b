// Placeholder declarations of NGUI's types, to be replaced by the NGUI stand-in's real files.
using UnityEngine;
public class UIRect : MonoBehaviour {}
public partial class UIWidget : UIRect {}
public class UIBasicSprite : UIWidget {}
public class UILabel : UIWidget {}
public partial class UISprite : UIBasicSprite {}
public class UITexture : UIBasicSprite {}
public class UIPanel : UIRect {}
public class UIScrollView : MonoBehaviour {}
public class UIWidgetContainer : MonoBehaviour {}
public class UIGrid : UIWidgetContainer {}
public class UIButtonColor : UIWidgetContainer {}
public partial class UIButton : UIButtonColor {}
public class UICenterOnChild : MonoBehaviour {}
public class UIProgressBar : UIWidgetContainer {}
public class UISlider : UIProgressBar {}
public class UIToggle : UIWidgetContainer {}
public class UIInput : MonoBehaviour {}
public partial class UIWrapContent : MonoBehaviour {}
public class UIAtlas : MonoBehaviour {}
public class UIFont : MonoBehaviour {}
public class UIRoot : MonoBehaviour {}
public class UICamera : MonoBehaviour {}
public class UISpriteData {}
public partial class EventDelegate {}
public static partial class NGUIText {}
public class BetterList<T> {}
public partial class UIWidget { public virtual Material material { get { return null; } set {} } public virtual Vector4 drawingDimensions { get { return default(Vector4); } } public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) {} }
public partial class UIWrapContent { protected virtual void UpdateItem(Transform item, int index) {} }
public partial class UIButton { protected virtual void OnClick() {} }
public partial class UISprite { public enum Type { Simple, Sliced, Tiled, Filled, Advanced } }
public partial class EventDelegate { public delegate void Callback(); }
public static partial class NGUIText { public enum Alignment { Automatic } }
