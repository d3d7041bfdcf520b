using UnityEngine;

public class csUIVerticalLabel : UIWidget
{
}
