/*
 * Full-screen list that requests bookmark entries from the server on start. The reply is parsed
 * into one list item per entry, and an error response closes the screen.
 */
using UnityEngine;

public class csStorySioriList : csFullSCComponentBase {

	[SerializeField] private UIGrid _grid;

	// Use this for initialization
	protected override void Start () {
	
		base.Start ();
		sendGetSioriList ();
	}

	public void OnClose()
	{
		OnBack ();
	}

	/// <summary>
	/// Loads the item prefab, adds it to the grid, subscribes to its touch event, then calls Init.
	/// The item's labels are filled in its own Start.
	/// </summary>
	private void AddItem( SioriInfo.SioriData data )
	{
		string resName = "Prefabs/Story/StorySioriListItem";
		GameObject item = csAssistFunc.LoadResObj (gameObject, resName);
		_grid.AddChild (item.transform, false);

		csStorySioriListItem component = item.GetComponent<csStorySioriListItem> ();
		component.evTouchItem += new csStorySioriListItem.TouchItem (evTouchSioriItem);
		component.Init (data);
	}

	private void evTouchSioriItem( SioriInfo.SioriData sioriData )
	{
		string sceneMasterId = GM.GameInfo.CurrentStoryInfo.SceMasterId;
		Debug.Log ("REMOVE SIORI FUNC");
	}
	private void sendGetSioriList()
	{
		string[] param = {  };
		GM.NetMgr.SendPacket (param, csNetManager.Url_Type.STGetSioriList, gameObject, receiveData, receiveErrorData);
	}
	private bool receiveData( csNetManager.Url_Type type , string jsonStr )
	{
		// A null or empty reply returns false without parsing. A reply that fails the result check
		// still returns true and adds nothing.
		if (jsonStr == null || jsonStr.Equals (string.Empty)) {
			return false;
		}
		
		JSONObject jso = new JSONObject (jsonStr);
		if (jsoUtil.jsoResultCheck (jso)) {
			switch( type )
			{
			case csNetManager.Url_Type.STGetSioriList:
				// Reads the entry count, then the fields for each index under
				// res_data.siori_infos.
				int count = jsoUtil.jsoIntRead( jso , "res_data" , "siori_info_cnt" );
				for( int i=0 ; i<count ; i++ )
				{
					string sceMasterId = jsoUtil.jsoStringRead( jso , "res_data" , "siori_infos" , i , "sce_master_id" );
					string title = jsoUtil.jsoStringRead( jso , "res_data" , "siori_infos" , i , "siori_title" );
					string no = jsoUtil.jsoStringRead( jso , "res_data" , "siori_infos" , i , "siori_no" );
					string date = jsoUtil.jsoStringRead( jso , "res_data" , "siori_infos" , i , "registdate" );
					AddItem( new SioriInfo.SioriData( no , sceMasterId , title , string.Empty , date ) );
				}
				break;
			default:
				break;
			}
		} else {
		}
		return true;
	}
	private bool receiveErrorData( csNetManager.Url_Type type , string jsonStr )
	{
		OnBack ();
		return true;
	}
}
