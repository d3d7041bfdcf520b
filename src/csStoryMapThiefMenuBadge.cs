/*
 * Shows a number badge that Awake hides; setCount shows it with the number when the value is
 * positive, and clears the text and hides it for zero or below.
 */
using UnityEngine;

public class csStoryMapThiefMenuBadge : MonoBehaviour
{
    [SerializeField]
    private UILabel _label;

	void Awake()
	{
		gameObject.SetActive(false);
	}
    public void setCount(int cnt)
    {
        if (cnt <= 0)
        {
            _label.text = string.Empty;
            gameObject.SetActive(false);
        }
        else
        {
            _label.text = cnt.ToString();
            gameObject.SetActive(true);
        }
    }
}
