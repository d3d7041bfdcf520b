/*
 * Fakes a blur by laying eight clones of up to two UITextures and two SsSprites in a ring around
 * each original, one depth above it. The ring's spread grows with the Z gap between an object and
 * a focus depth, and the clones are faded together. Awake creates the sprite group objects, and
 * the init methods build each clone list once. setBlur places and fades the clones, so _texOri and
 * _ssSprite must be set first through the init methods or the inspector. The show, hide, set and
 * reset methods act on all four lists together.
 */
using UnityEngine;
using System.Collections.Generic;

public class csObjGotoBlur : MonoBehaviour {
  /// <summary>
  /// Clones made per original; getVectorFromDistance has exactly eight offsets, so a higher count
  /// would put the extra clones at the world origin.
  /// </summary>
  const int kMaxCloneObjCnt = 8;

  [SerializeField]
  private UITexture _texOri = null;
  [SerializeField]
  private UITexture _texOri2 = null;
  [SerializeField]
  private SsSprite _ssSprite = null;
  [SerializeField]
  private SsSprite _ssSprite2 = null;

  /// <summary>
  /// Parents for the sprite clones. initSsSprite reparents them next to the original, and the setSs
  /// methods move and scale them, so clones sitting at local zero follow the sprite.
  /// </summary>
  private GameObject _objSsGroup = null;
  private GameObject _objSsGroup2 = null;

  private List<UITexture> _listTexClone = new List<UITexture>();
  private List<UITexture> _listTexClone2 = new List<UITexture>();
  private List<SsSprite> _listSsClone = new List<SsSprite>();
  private List<SsSprite> _listSsClone2 = new List<SsSprite>();

  void Awake() {
    _objSsGroup = new GameObject("blurgroup1");
    _objSsGroup.transform.parent = transform;

    _objSsGroup2 = new GameObject("blurgroup2");
    _objSsGroup2.transform.parent = transform;
  }

  /// <summary>
  /// All eight copies are instantiated first and then parented under the original texture. Each
  /// copy's texture is cleared, and it draws one depth above the original.
  /// </summary>
  void initTex(List<UITexture> list, UITexture targetTex) {

    List<GameObject> objlist = new List<GameObject>();
    for (int i = 0; i < kMaxCloneObjCnt; i++) {
      objlist.Add( GameObject.Instantiate(targetTex.gameObject) as GameObject );
    }
    for (int i = 0; i < kMaxCloneObjCnt; i++) {
      GameObject obj = objlist[i];
      obj.transform.parent = targetTex.transform;
      obj.transform.position = Vector3.zero;
      obj.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
      UITexture tex = obj.GetComponent<UITexture>();
      tex.mainTexture = null;

      if (tex != null) {
        tex.depth = targetTex.depth + 1;
        list.Add(tex);
      }
    }
  }

  /// <summary>
  /// Clones sit under the group object rather than under the sprite, so the group's position and
  /// scale carry all eight clones at once.
  /// </summary>
  void initSsSprite(GameObject groupObj, List<SsSprite> list, SsSprite targetSs) {

    groupObj.transform.parent = targetSs.transform.parent;
    List<GameObject> objlist = new List<GameObject>();
    for (int i = 0; i < kMaxCloneObjCnt; i++) {
      objlist.Add( GameObject.Instantiate(targetSs.gameObject) as GameObject );
    }
    for (int i = 0; i < kMaxCloneObjCnt; i++) {
      GameObject obj = objlist[i];
      obj.transform.parent = groupObj.transform;
      obj.transform.localPosition = Vector3.zero;
      obj.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
      SsSprite tex = obj.GetComponent<SsSprite>();
      tex.DestroyAtEnd = false;
      tex.PlayAtStart = false;
      UIUnityRenderer render = obj.GetComponent<UIUnityRenderer>();
      UIUnityRenderer targetRender = targetSs.GetComponent<UIUnityRenderer>();

      // A clone is kept only when it and the original both have a UIUnityRenderer; otherwise it
      // stays in the scene but is never driven.
      if ( (tex != null) && (render != null) && (targetRender != null) ) {
        render.depth = targetRender.depth + 1;

        list.Add(tex);
      }
    }
  }

  /// <summary>
  /// Clones are built only while the list is empty. A later call with a different texture updates
  /// _texOri but reuses the clones made from the first texture.
  /// </summary>
  public void initTexObj(UITexture targetTex) {
    _texOri = targetTex;
    if (_listTexClone.Count == 0) {
      initTex(_listTexClone, targetTex);
    }
  }
  public void initTexObj2(UITexture targetTex) {
    _texOri2 = targetTex;
    if (_listTexClone2.Count == 0) {
      initTex(_listTexClone2, targetTex);
    }
  }

  public void initSsObj(SsSprite targetSs) {
    _ssSprite = targetSs;
    if (_listSsClone.Count == 0) {
      initSsSprite(_objSsGroup, _listSsClone, targetSs);
    }
  }
  public void initSsObj2(SsSprite targetSs) {
    _ssSprite2 = targetSs;
    if (_listSsClone2.Count == 0) {
      initSsSprite(_objSsGroup2, _listSsClone2, targetSs);
    }
  }

  /// <summary>
  /// Only size and depth are copied here; setBlur sets the clones' positions.
  /// </summary>
  public void setTexPosAndScale(UITexture texture) {
    foreach (UITexture tex in _listTexClone) {
      tex.width = texture.width;
      tex.height = texture.height;
      tex.depth = texture.depth + 1;
    }
  }
  public void setTex2PosAndScale(UITexture texture) {
    foreach (UITexture tex in _listTexClone2) {
      tex.width = texture.width;
      tex.height = texture.height;
      tex.depth = texture.depth + 1;
    }
  }

  public void setSsPosAndScale(SsSprite ssSprite) {
    _objSsGroup.transform.position = ssSprite.transform.position;
    _objSsGroup.transform.localScale = ssSprite.transform.localScale;
    foreach (SsSprite sprite in _listSsClone) {
      UIUnityRenderer render = sprite.GetComponent<UIUnityRenderer>();
      UIUnityRenderer targetRender = ssSprite.gameObject.GetComponent<UIUnityRenderer>();
      if ( (render != null) && (targetRender != null) ) {
        render.depth = targetRender.depth + 1;
      }
    }
  }
  public void setSs2PosAndScale(SsSprite ssSprite) {
    _objSsGroup2.transform.position = ssSprite.transform.position;
    _objSsGroup2.transform.localScale = ssSprite.transform.localScale;
    foreach (SsSprite sprite in _listSsClone2) {
      UIUnityRenderer render = sprite.GetComponent<UIUnityRenderer>();
      UIUnityRenderer targetRender = ssSprite.gameObject.GetComponent<UIUnityRenderer>();
      if ( (render != null) && (targetRender != null) ) {
        render.depth = targetRender.depth + 1;
      }
    }
  }

  /// <summary>
  /// Clears the clones' textures and animations without changing their visibility.
  /// </summary>
  public void setDataNull() {
    setTexture(null);
    setTexture2(null);
    setAnimation(null);
    setAnimation2(null);
  }

  public void setTexture(Texture tex)         { setTex(_listTexClone,tex); }
  public void setTexture2(Texture tex)        { setTex(_listTexClone2,tex); }
  public void setAnimation(SsAnimation anim)  { setAni(_listSsClone,anim); }
  public void setAnimation2(SsAnimation anim) { setAni(_listSsClone2,anim); }

  public void showObj() { setEnableObjs(true); }
  public void hideObj() { setEnableObjs(false); }

  /// <summary>
  /// Toggles both the GameObject and the component, so a clone stays hidden even if only one of
  /// them is later re-enabled.
  /// </summary>
  void setEnableObjs(bool flag) {
    foreach (UITexture tex in _listTexClone) {
      tex.gameObject.SetActive(flag);
      tex.enabled = flag;
    }
    foreach (UITexture tex in _listTexClone2) {
      tex.gameObject.SetActive(flag);
      tex.enabled = flag;
    }
    foreach (SsSprite ss in _listSsClone) {
      ss.gameObject.SetActive(flag);
      ss.enabled = flag;
    }
    foreach (SsSprite ss in _listSsClone2) {
      ss.gameObject.SetActive(flag);
      ss.enabled = flag;
    }
  }

  public void setAlpha(float val) {
    setAlphaTex(_listTexClone,val);
    setAlphaTex(_listTexClone2,val);
    setAlphaAni(_listSsClone,val);
    setAlphaAni(_listSsClone2,val);
  }

  /// <summary>
  /// Unlike setDataNull, resetObj also hides every clone.
  /// </summary>
  public void resetObj() {
    hideObj();
    setTexture(null);
    setTexture2(null);
    setAnimation(null);
    setAnimation2(null);
  }
    
  /// <summary>
  /// An alpha of exactly zero disables each texture, and any other value re-enables it. Fading in
  /// therefore shows clones that hideObj only disabled at the component level.
  /// </summary>
  void setAlphaTex(List<UITexture> listTex, float val) {
    foreach (UITexture tex in listTex) {
      tex.alpha = val;
      if (val == 0) {
        if (tex.enabled) {
          tex.enabled = false;
        }
      }
      else {
        if (!tex.enabled) {
          tex.enabled = true;
        }
      }
    }
  }

  /// <summary>
  /// Alpha is forced on every part of each sprite, and sprites without parts are skipped.
  /// </summary>
  void setAlphaAni(List<SsSprite> listSprite, float val) {
    foreach (SsSprite ssSprite in listSprite) {
      SsPart[] parts = ssSprite.GetParts();
      if (parts != null) {
        foreach (SsPart part in parts) {
          part.ForceAlpha(val);
        }
      }
    }
  }

  void setTex(List<UITexture> listTex, Texture texture) {
    foreach (UITexture tex in listTex) {
      tex.mainTexture = texture;
    }
  }
  void setAni(List<SsSprite> listSprite, SsAnimation anim) {
    foreach (SsSprite ss in listSprite) {
      ss.Animation = anim;
    }
  }

  /// <summary>
  /// distanceZ is always made zero or negative, so the ring size depends only on the size of the Z
  /// gap. With dofZ=10, myZ=4, maxZ=20 and value=1, distanceZ becomes -6 and ratio -0.3. distanceXY
  /// is then -0.0105 and alpha is 0.2. A maxZ of zero makes ratio infinite or NaN.
  /// </summary>
  public void setBlur(float dofZ, float myZ, float maxZ, float value) {

    float distanceZ = dofZ - myZ;

    if (distanceZ > 0) {
      distanceZ = -distanceZ;
    }

    float ratio = distanceZ/maxZ;

    float distanceXY = 0.035f * ratio * value;

    float alpha = 0.2f * value;

    // The first texture and the first sprite are required, while each second one is optional.
    startBlurTex( _listTexClone, _texOri.transform, distanceXY);
    if (_texOri2 != null) {
      startBlurTex( _listTexClone2, _texOri2.transform, distanceXY);
    }

    startBlurSs(  _listSsClone, _ssSprite.transform, distanceXY);
    if (_ssSprite2 != null) {
    startBlurSs(  _listSsClone2, _ssSprite2.transform, distanceXY);
    }

    setAlpha(alpha);
  }

  void startBlurSs(List<SsSprite> list, Transform transOri, float distance) {
    if (list == null) { return; }

    int cnt = 0;
    foreach (SsSprite tex in list) {
      tex.transform.position = getVectorFromDistance(transOri, cnt, distance);
      cnt++;
    }
  }

  void startBlurTex(List<UITexture> list, Transform transOri, float distance) {
    if (list == null) { return; }

    int cnt = 0;
    foreach (UITexture tex in list) {
      tex.transform.position = getVectorFromDistance(transOri, cnt, distance);
      cnt++;
    }
  }

  /// <summary>
  /// Eight points at 45-degree steps around the original's world position, at the same Z. For a
  /// positive distance, index 0 is above, 2 right, 4 below and 6 left. A diagonal offset is
  /// 0.77×distance on each axis, so it lies about 1.09×distance from the centre. With a negative
  /// distance, every point flips to the opposite side.
  /// </summary>
  Vector3 getVectorFromDistance(Transform transOri, int index, float distance) {
    Vector3 res;
    float distance2 = distance*0.77f;

    switch (index) {
    case 0: res = new Vector3(transOri.position.x, transOri.position.y+distance, transOri.position.z); break;
    case 1: res = new Vector3(transOri.position.x+distance2, transOri.position.y+distance2, transOri.position.z); break;
    case 2: res = new Vector3(transOri.position.x+distance, transOri.position.y, transOri.position.z); break;
    case 3: res = new Vector3(transOri.position.x+distance2, transOri.position.y-distance2, transOri.position.z); break;
    case 4: res = new Vector3(transOri.position.x, transOri.position.y-distance, transOri.position.z); break;
    case 5: res = new Vector3(transOri.position.x-distance2, transOri.position.y-distance2, transOri.position.z); break;
    case 6: res = new Vector3(transOri.position.x-distance, transOri.position.y, transOri.position.z); break;
    case 7: res = new Vector3(transOri.position.x-distance2, transOri.position.y+distance2, transOri.position.z); break;
    default: res = Vector3.zero; break;
    }

    return res;
  }

  /// <summary>
  /// Only texture clones are affected: they return to the original's local X and Y with Z zero, at
  /// full alpha, and are disabled.
  /// </summary>
  void startReturn() {
    foreach (UITexture tex in _listTexClone) {
      tex.transform.localPosition = new Vector3(_texOri.transform.localPosition.x, _texOri.transform.localPosition.y);
      tex.alpha = 1.0f;
      tex.enabled = false;
    }
  }

}
