/*
 * Shows a floating "+count" marker over a gacha result card and destroys itself once its
 * csStoryTranslate motion has had time to finish.
 */
using UnityEngine;
using System.Collections;

public class csThiefGachaStardustPlusEffect : MonoBehaviour
{
    [SerializeField]
    private UISprite _spritePlus;
    [SerializeField]
    private UISprite _spritePlusHighlight;
    [SerializeField]
    private UILabel _labelCount;
    [SerializeField]
    private UILabel _labelCountHighlight;

    public UISprite SpritePlus { get { return _spritePlus; } }
    public UISprite SpritePlusHighlight { get { return _spritePlusHighlight; } }
    public UILabel LabelCount { get { return _labelCount; } }
    public UILabel LabelCountHighlight { get { return _labelCountHighlight; } }

    public float height { get { return _labelCount.height; } }

    public void Init(int count)
    {
        string text = count.ToString();
        _labelCount.text = text;
        _labelCountHighlight.text = text;

        // Places both plus sprites at the label's left edge, its x minus half its width, rounded.
        // For example, a label at x 0 that is 40 wide puts them at -20.
        float halfWidth = Mathf.RoundToInt(_labelCount.transform.localPosition.x - _labelCount.width * 0.5f);
        csAssistFunc.LocalTransformSetX(_spritePlus.transform, halfWidth);
        csAssistFunc.LocalTransformSetX(_spritePlusHighlight.transform, halfWidth);
    }

    private IEnumerator Start ()
    {
        // Needs a csStoryTranslate on the same object; the object is destroyed after that
        // component's duration.
        csStoryTranslate translate = GetComponent<csStoryTranslate>();
        yield return new WaitForSeconds(translate._duration);

        Destroy(gameObject);
    }
}
