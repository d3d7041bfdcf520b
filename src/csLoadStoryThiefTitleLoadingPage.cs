/*
 * Shows a loading page with a title, then a blinking tap prompt, and closes when the player taps.
 * show() creates the page and stores the title, which Start() then puts on the label. A
 * showTapNextImage overload turns on the tap prompt. The first tap after that runs hide(), which
 * calls the stored callback, fades the panel and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class csLoadStoryThiefTitleLoadingPage : MonoBehaviour
{
    [SerializeField]
    private UILabel _labelTitle;
    private string _strTitle;

    public delegate void TapNext();
    private event TapNext _evTapNext;
    public static csLoadStoryThiefTitleLoadingPage show(string title)
    {
        // The page is created under the object tagged "Loading". The title is only stored here, so
        // it must be set before Start copies it to the label.
        csLoadStoryThiefTitleLoadingPage instance = csAssistFunc.LoadTargetProjectPrefab<csLoadStoryThiefTitleLoadingPage>(GameObject.FindGameObjectWithTag("Loading"),"LoadStory", "LoadStoryThiefTitleLoadingPage");
        
        if(instance != null)
            instance._strTitle = title;

        return instance;
    }
    void Start()
    {
        C.GM().DrawLoadingShowImage(false);
        C.GM().DrawLoading();

        if (string.IsNullOrEmpty(_strTitle) == false)
        {
            _labelTitle.text = _strTitle;
        }

        // The tap prompt stays invisible until showTapNextImage starts the blink loop.
        _colorTapImage.a = 0;
    }

    [SerializeField]
    private csColorUpdater _colorTapImage;
    IEnumerator animationTapImage()
    {
        yield return null;
        while (_isEnableNextTouch == true)
        {
            // The alpha ramps from 0 to 0.99 every half second. For example, at Time.time 1.2 the
            // value is 240 % 100 = 40, giving 0.4.
            var rate = (int)(Time.time * 200) % 100;

            float alpha = (float)rate / 100;

            _colorTapImage.a = alpha;
           
            yield return null;
        }
    }
    void Update()
    {
        // Taps before the prompt is enabled are ignored by OnTapNext.
        if (Input.GetMouseButtonDown(0))
            OnTapNext();
        
    }
    private bool _isEnableNextTouch = false;
    public void showTapNextImage(TapNext ev)
    {
        _isEnableNextTouch = true;
        StartCoroutine(animationTapImage());
        _evTapNext = ev;
    }
    public void showTapNextImage()
    {
        _isEnableNextTouch = true;
        // This overload has no callback, so hide() only logs a message.
        OnTapNext();
    }
    public void OnTapNext()
    {
        if (_isEnableNextTouch == false)
            return;
        // Clearing the flag here ignores further taps and ends the blink loop.
        _isEnableNextTouch = false;

        StartCoroutine(hide());
       
    }
    IEnumerator hide()
    {
        yield return new WaitForSeconds(0.15f);
        C.GM().StopLoading();
        if (_evTapNext != null)
        {
            _evTapNext();
        }
        else
        {
            Debug.Log("SET TAP NEXT EVENT");
        }

        UIPanel panel = this.gameObject.GetComponent<UIPanel>();

        float alpha = 1;
        while (alpha > 0)
        {
            // The fade takes about one second.
            alpha -= 1 * Time.deltaTime;
            panel.alpha = alpha;

            yield return null;
        }

        panel.alpha = 0;
            yield return null;

        // This runs only after the fade ends, just before the object is destroyed.
        C.GM().DrawLoadingShowImage(true);
        DestroyObject(this.gameObject);
    }
}
