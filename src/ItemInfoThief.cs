/*
 * Adds a stardust ticket count to the ItemInfo data; the setter keeps it at zero or above and
 * clearData resets it to zero.
 */
using UnityEngine;

public class ItemInfoThief : ItemInfo
{
    [SerializeField]
    int _stardustTicket;

    public ItemInfoThief()
    {
    }

    public int StardustTicket
    {
        set
        {
            // A negative value such as -3 is stored as 0.
            _stardustTicket = value; 

            if(_stardustTicket<0)
            {
                _stardustTicket = 0;
            }
        }
        get { return _stardustTicket; }
    }
    public override void clearData()
    {
        base.clearData();
        _stardustTicket = 0;

    }
}
