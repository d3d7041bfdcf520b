/*
 * One route card: setData stores its data, Start turns the type code into a csSelectItem.Type and
 * fills the label, the THUMB/<link>_thumb texture and the lock, and OnClickItem passes touches to
 * evTouchItem.
 */
using UnityEngine;

public class csSelectMoneyRouteItem : MonoBehaviour
{
    public delegate void TouchItem(csSelectMoneyRouteItem item);
    public event TouchItem evTouchItem;

    [SerializeField] private UILabel _label;
    [SerializeField] private UITexture _tex;
    [SerializeField] private GameObject _objLock;
    private csSelectItem.Type _type;
    private SelectData _selectData;
    [SerializeField] private Animation _animation;

    public csSelectItem.Type ItemType
    {
        get { return _type; }
    }

    public SelectData Data
    {
        get { return _selectData; }
    }

    /// <summary>
    /// setData has to run before Start. Without data, the card keeps its prefab look and _type
    /// keeps its default.
    /// </summary>
    void Start()
    {
        if (_selectData == null)
        {
            return;
        }

        switch(_selectData.type)
        {
            case "N": _type = csSelectItem.Type.Normal;  break;
            case "S": _type = csSelectItem.Type.Secret;  break;
            case "D": _type = csSelectItem.Type.DontSelect;  break;
            // Any other code, null included, maps to Hide.
            default:  _type = csSelectItem.Type.Hide;  break;
        }

        _label.text = _selectData.text;


        string param = _selectData.link + "_thumb";
        _tex.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + param);

        bool isSecret = _type == csSelectItem.Type.Secret;
        if (isSecret)
        {
            // Secret cards are drawn at half brightness and show the lock; all other types are
            // drawn at full brightness.
            _tex.color = new Color(0.5f, 0.5f, 0.5f);
        }
        else
        {
            _tex.color = new Color(1, 1, 1);
        }

        _objLock.SetActive(isSecret);
    }

    public void setData(SelectData data)
    {
        _selectData = data;
    }

    public void StartSelectedAnimation()
    {
        _animation.Play();
    }

    public void OnClickItem()
    {
		// A secret card never raises evTouchItem, so it can't be picked.
		if (this._type == csSelectItem.Type.Secret) {
			return;
		}

        if (evTouchItem != null)
        {
            evTouchItem(this);
        }
    }
}
