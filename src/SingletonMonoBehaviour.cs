using UnityEngine;

// Usage Example:
// class Hoge: SingletonMonoBehaviour<Hoge>{}    // Original class extends Singleton Class
// Hoge.Instance.hogehoge();                   // This class can be accessed by this way.

[System.Serializable]
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    // The instance ( Global object )
    private static T instance;

    /// <summary>
    /// Returns the cached field without searching the scene, so it can be null.
    /// </summary>
    protected static T getInstance
    {
        get
        {
            return instance;
        }
    }

	public static T Instance
	{
		get {
			// Looks up the scene lazily, e.g. when first accessed before any Awake ran.
			if(instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
				if(instance == null)
				{
					Debug.LogError(typeof(T) + "is nothing");
				}
			}
			
			return instance;
		}		
	}

    protected virtual void Awake()
    {
        CheckInstance();
    }

    /// <summary>
    /// Keeps the first found instance; any later duplicate destroys itself and its GameObject.
    /// </summary>
    protected bool CheckInstance()
    {
        // Instance may resolve to a different object than this, making this a duplicate.
        if (this == Instance)
        {
            return true;
        }

        Destroy(this);
        Destroy(gameObject);
        return false;
    }

	public static TP ShareInstance<TP>() where TP : class
	{
		// Returns null when no instance is cached or it is not a TP.
		return ((object)instance) as TP;
	}
}
