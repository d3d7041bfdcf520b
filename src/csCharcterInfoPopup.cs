/*
 * Shows a character information image in a popup. showPopup builds it under the MainRoot-tagged
 * object and passes the image file name through Init. Start then loads that texture from the
 * CharacterInfo folder into the UITexture. Closing goes through the base OnBack animation.
 */
using UnityEngine;

public class csCharcterInfoPopup : csPopupComponentBase
{
    [SerializeField] UITexture _textureInformation;

    /// <summary>
    /// Empty until Init is called. It must be set before Start, which reads it.
    /// </summary>
    string _strFilename = string.Empty;

    const int posZ = -630;

    public static csCharcterInfoPopup showPopup(string filename)
    {
        GameObject item = getPopup();

        if (item != null)
        {
            csCharcterInfoPopup obj = item.GetComponent<csCharcterInfoPopup>();
            // Init runs right after instantiation, before Unity calls Start, so the file name is
            // ready for the load.
            obj.Init(filename);
        }

        return item != null ? item.GetComponent<csCharcterInfoPopup>() : null;
    }

    //! 글로벌 popup 가져오기.
    static GameObject getPopup()
    {
        GameObject obj = GameObject.FindWithTag("MainRoot");

        if (obj == null)
        {
            UnityEngine.Debug.Log("$$$$$$$$$$$$ Set Tag!!! MainPanel $$$$$$$$$$$$$$");
            return null;
        }

        string path = "Project/Thief/Prefabs/Common/CharcterInfoPopup";

        return createInstance(obj, path, posZ);
    }

    void Start()
    {
        // A loader component is added here and given the folder, the file name and the expected
        // type. The callback receives the loaded object.
        ResourcesLoadFromLocal LocalLoad = gameObject.AddComponent(typeof(ResourcesLoadFromLocal)) as ResourcesLoadFromLocal;

        string charFileName = "Project/Thief/Image/CharacterInfo/";

        LocalLoad.LoadFile(charFileName, _strFilename, typeof(Texture), (obj) =>
                                                                 {
                                                                     Texture texLoad = obj as Texture;

                                                                     // A missing or non-texture result only logs a
                                                                     // message and leaves the prefab's texture in place.
                                                                     if (texLoad != null)
                                                                     {
                                                                         _textureInformation.mainTexture = texLoad;
                                                                     }
                                                                     else
                                                                     {
                                                                         MyDebug.Log("tex is null");
                                                                     }
                                                                 });
    }

	public void Init (string filename)
    {
        _strFilename = filename;
	}

    //! Button Events
    public void OnClose()
    {
        OnBack();
    }
}
