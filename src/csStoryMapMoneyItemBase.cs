/*
 * Shared base for story map items, holding their NGUI widget references and computing a position
 * by summing local positions up the parent chain.
 */
using UnityEngine;

public class csStoryMapMoneyItemBase : MonoBehaviour {

  [SerializeField] protected UIWidget       _widget;

  [SerializeField] protected UITexture   _textureThumbnail;

  [SerializeField] protected UISprite    _spriteFocus;
  [SerializeField] protected UILabel     _labelTitle;
  [SerializeField] protected UILabel     _labelSubTitle;
  [SerializeField] protected UISprite    _spriteNew;
  [SerializeField] protected GameObject  _objLock;


  public UIWidget Widget { get { return _widget; } }

  /// <summary>
  /// Ignores parent rotation and scale, so the result equals the world position only when no
  /// ancestor is rotated or scaled.
  /// </summary>
  private Vector3 AbsoluteRecursive(Transform trans) {
    if (trans.parent != null) {
      return trans.localPosition + AbsoluteRecursive(trans.parent);
    } else {
      return trans.localPosition;
    }
  }

  public Vector3 AbsolutePosition() {
    return AbsoluteRecursive (this.gameObject.transform);
  }

}
