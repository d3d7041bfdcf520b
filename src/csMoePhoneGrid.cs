using UnityEngine;

public class csMoePhoneGrid : UIGrid
{
}
