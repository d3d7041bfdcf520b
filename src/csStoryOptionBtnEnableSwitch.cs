using UnityEngine;
using System.Collections;

/// <summary>
/// Greys out the button sprites and disables this object's BoxCollider in side stories; elsewhere
/// the sprites stay white and the collider is enabled.
/// </summary>
public class csStoryOptionBtnEnableSwitch : MonoBehaviour {


	[SerializeField]
	private UISprite[] _sprites;

	[SerializeField]
		
	private  BtnType _type;
	
	private csStory _story;

	/// <summary>
	/// Takes the first csStory in the scene; when none exists, setHistory does nothing.
	/// </summary>
	private void Awake()
	{

		_story = GameObject.FindObjectOfType<csStory>();

		setBtns ();
	}

	/// <summary>
	/// Only the History type polls. Each enable starts a new coroutine, and Unity stops them when
	/// the object is disabled.
	/// </summary>
	private void OnEnable()
	{
		switch(_type)
		{
		case BtnType.History:
			this.StartCoroutine(update());
			break;
		}
	}

	private IEnumerator update()
	{

		while(true)
		{
		
			if(_sprites != null)
			{
				switch(_type)
				{
				case BtnType.Back:
					setBack();
					break;
				case BtnType.History:
					setHistory();
					break;
				}
			}
			// Rechecks every half second so a change of story scene type is picked up without an
			// event.
			yield return new WaitForSeconds(0.5f);
		}
	}

	private void setBtns()
	{



		if(_sprites != null)
		{
			switch(_type)
			{
			case BtnType.Back:
				setBack();
				break;
			case BtnType.History:
				setHistory();
				break;
			}
		}
	}



	private void setBack()
	{
	}

	public enum BtnType
	
	{
		None ,
		Back ,
		History ,
	}
	private void setHistory()
	{
		if (_story == null) 
		{
			return;
		}

		bool enable = false;

		if(_story.StorySceneType == StoryType.SIDESTORY)
		{
			enable = true;
		}

		foreach (UISprite target in _sprites) 
		{

			if(target == null)
			{
				continue;
			}

            target.color = enable ? new Color(0.5f, 0.5f, 0.5f, 1.0f) : Color.white;
            // Requires a BoxCollider on this object when any sprite is set, or this throws.
            BoxCollider col = this.gameObject.GetComponent<BoxCollider>();
            col.enabled = !enable;

        }
    }
}
