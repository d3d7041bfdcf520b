/*
 * Opens one of two character profile popups, a default prefab or a detail prefab, under the
 * MainRoot-tagged object. showPopup creates it through the base class at z -630, stores the type
 * with Init and returns the component. It returns null when no MainRoot exists. OnClose raises
 * evCharacterProfilePopupFinished and then starts the base close animation.
 */
using UnityEngine;

public class csCharacterProfilePopup : csPopupComponentBase
{
    public enum ProfileTypes
    {
        Default,
        Detail,
    }

    ProfileTypes _profileType;

    public delegate void CharacterProfilePopupFinished(csCharacterProfilePopup popup);
    public CharacterProfilePopupFinished evCharacterProfilePopupFinished;

    const int posZ = -630;

    public static csCharacterProfilePopup showPopup(ProfileTypes profileType)
    {
        GameObject item = getPopup(profileType);

        if (item != null)
        {
            csCharacterProfilePopup obj = item.GetComponent<csCharacterProfilePopup>();
            obj.Init(profileType);
        }

        return item != null ? item.GetComponent<csCharacterProfilePopup>() : null;
    }

    //! 글로벌 popup 가져오기.
    static GameObject getPopup(ProfileTypes profileType)
    {
        GameObject obj = GameObject.FindWithTag("MainRoot");

        if (obj == null)
        {
            UnityEngine.Debug.Log("$$$$$$$$$$$$ Set Tag!!! MainPanel $$$$$$$$$$$$$$");
            return null;
        }

        string path = string.Empty;

        // Each enum value has its own prefab path, so path is never left empty.
        if (profileType == ProfileTypes.Default)
        {
            path = "Project/Thief/Prefabs/Common/CharacterProfilePopup";
        }
        else if (profileType == ProfileTypes.Detail)
        {
            path = "Project/Thief/Prefabs/Common/CharacterProfileDetailPopup";
        }

        return createInstance(obj, path, posZ);
    }

	public void Init (ProfileTypes profileType)
    {
        _profileType = profileType;
	}

    void OnDestroy()
    {
        // Clears the listeners when the popup is destroyed.
        evCharacterProfilePopupFinished = null;
    }

    //! Button Events
    public void OnClose()
    {
        if (evCharacterProfilePopupFinished != null)
        {
            // Listeners hear of the close before the close animation starts.
            evCharacterProfilePopupFinished(this);
        }

        OnBack();
    }
}
