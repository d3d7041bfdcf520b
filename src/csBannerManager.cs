/*
 * Cycles banner textures from the StrMgr banner list through two UITexture slots, fading the
 * outgoing slot out and the incoming one in. A coroutine calls setRandombanner again every
 * _changeIntaval seconds. showBanner reads the interval, starts the cycle and sets _isShowing,
 * which OnEnable uses to restart the cycle because disabling a MonoBehaviour stops its coroutines.
 * _showTexIndex marks the visible slot, so each touch handler opens a banner only for the slot in
 * front. _showListIndex names the list entry being shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

///////////////////////////////////////////////////////////////////
//方  法：csBannerManager
//目  的：バナー画像管理クラス(ストーリー上部)
//備忘录：
///////////////////////////////////////////////////////////////////
public class csBannerManager : MonoBehaviour
{
    /// <summary>
    /// Exactly two slots are expected, since indices 0 and 1 are used directly.
    /// </summary>
    [SerializeField]
    private UITexture[] _texs;
    private bool _isShowing = false;
    private int _showTexIndex = 0;//表示中のテクスチャインデックス
    private int _showListIndex = 0;//表示中のリストインデックス
    private float _changeIntaval = 3f;

    void OnEnable()
    {
        if (_isShowing) {
            setRandombanner();
        }
    }

    public void showBanner()
    {
        csGameManager gm = C.GM();
        
        // The interval is replaced only when the key is present; otherwise the 3-second default is
        // kept.
        if (!string.IsNullOrEmpty(gm.StrMgr.KeyItems.getString("top_banner_intarval"))) {
            _changeIntaval = csAssistFunc.ToFloat(gm.StrMgr.KeyItems.getString("top_banner_intarval"));
        }
        
        List<csBannerInfo> list = gm.StrMgr.Banner.getList();
        // With an empty list nothing is shown, and _isShowing stays false.
        if (list.Count == 0) {
            return;
        }
        
        setRandombanner();
        _isShowing = true;
    }

    public void hideBanner()
    {
        _isShowing = false;
    }

    private void setRandombanner()
    {
        csGameManager gm = C.GM();
        List<csBannerInfo> list = gm.StrMgr.Banner.getList();

        bool changeStart = false;
        // An empty list clears both slots. Because changeStart stays false, no further change is
        // scheduled.
        if (list.Count == 0) {
            foreach (UITexture tex in _texs) {
                tex.alpha = 0f;
                tex.mainTexture = null;
            }
        } else if (_texs[0].mainTexture == null &&
            _texs[1].mainTexture == null) {
            //初回入場時
            if (list.Count == 1) {
                // A single banner is shown once in slot 0 and never rotated.
                _showTexIndex = 0;
                _showListIndex = 0;
                setTextureWithAnimation(_texs[_showTexIndex], list[0].ImageName);
            } else {
                _showTexIndex = 0;
                int index = UnityEngine.Random.Range(0, list.Count);
                // Redraws until the index differs from _showListIndex, so with two or more banners
                // the same one never shows twice in a row. With exactly two banners the pick
                // simply alternates.
                while (true) {
                    int token = UnityEngine.Random.Range(0, list.Count);
                    index = token;
                    if (token != _showListIndex) {
                        break;
                    }
                }
                _showListIndex = index;
                setTextureWithAnimation(_texs[_showTexIndex], list[_showListIndex].ImageName);
                changeStart = true;
            }
        } else if (list.Count > 1) {
            //通常時
            if (_showTexIndex == 0) {
                //0を隠して1を表示
                setHideWithAnimation(_texs[_showTexIndex]);
                _showTexIndex = 1;
                int index = UnityEngine.Random.Range(0, list.Count);
                while (true) {
                    int token = UnityEngine.Random.Range(0, list.Count);
                    index = token;
                    if (token != _showListIndex) {
                        break;
                    }
                }
                _showListIndex = index;
                setTextureWithAnimation(_texs[_showTexIndex], list[_showListIndex].ImageName);
            } else {
                //1を隠して0を表示
                setHideWithAnimation(_texs[_showTexIndex]);
                _showTexIndex = 0;
                int index = UnityEngine.Random.Range(0, list.Count);
                while (true) {
                    int token = UnityEngine.Random.Range(0, list.Count);
                    index = token;
                    if (token != _showListIndex) {
                        break;
                    }
                }
                _showListIndex = index;
                setTextureWithAnimation(_texs[_showTexIndex], list[_showListIndex].ImageName);
            }
            changeStart = true;
        }
        
        // Stopping first keeps only one pending changeDelay. This holds even when setRandombanner
        // is reached from OnEnable or showBanner while a delay is running.
        base.StopAllCoroutines();
        if (changeStart) {
            base.StartCoroutine(changeDelay());
        }
    }
    
    private void setTextureWithAnimation(UITexture tex, string imgPath) {
        iTween.Stop(tex.gameObject);
        // Loads from the THUMB folder under documents. MakePixelPerfect then sizes the widget to
        // that texture.
        tex.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + imgPath);
        tex.MakePixelPerfect();
        //隠しておいてアルファを上げてく
        iTweenManager.PlayWithHashTable("alpha", 0f, 1f, 0.15f, "updateAlpha", iTween.EaseType.linear.ToString(), tex.gameObject);
    }

    private void setHideWithAnimation(UITexture tex) {
        //表示しといてアルファを下げてく
        iTween.Stop(tex.gameObject);
        iTweenManager.PlayWithHashTable("alpha", 1f, 0f, 0.15f, "updateAlpha", iTween.EaseType.linear.ToString(), tex.gameObject);
    }

    private IEnumerator changeDelay()
    {
        yield return new WaitForSeconds(_changeIntaval);
        setRandombanner();
    }

    public void OnTouch01()
    {
        if (_showTexIndex == 0) {
            openBanner();
        }
    }

    public void OnTouch02()
    {
        if (_showTexIndex == 1) {
            openBanner();
        }
    }

    private void openBanner()
    {
        csGameManager gm = C.GM();
        List<csBannerInfo> list = gm.StrMgr.Banner.getList();
        // Guards against the list having shrunk since the index was chosen, and skips entries with
        // no content.
        if (_showListIndex < list.Count &&
            !string.IsNullOrEmpty(list[_showListIndex].Content)) {
            openBanner(list[_showListIndex].BannerType, list[_showListIndex].Content);
        }
    }

    private void openBanner(csBannerInfo.Type type, string content)
    {
        switch (type) {
            case csBannerInfo.Type.Link:
                // Only Link banners act, opening their content as a URL; other types are ignored.
                Application.OpenURL(content);
                break;
            default:
                break;
        }
    }
}
