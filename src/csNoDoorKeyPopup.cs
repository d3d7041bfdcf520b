using UnityEngine;

// asLocalResources/GameResources/Prefabs/TicketPopup/NoDoorKeyPopup
public class csNoDoorKeyPopup : csPopupComponentBase
{
}
