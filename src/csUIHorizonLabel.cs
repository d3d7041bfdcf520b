using UnityEngine;

public class csUIHorizonLabel : UIWidget
{
}
