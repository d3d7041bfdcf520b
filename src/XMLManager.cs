/*
 * Turns XML data-table text into string dictionaries keyed by the column that the table's "key"
 * attribute names, and returns the result through an out parameter or a callback event. The text
 * comes from ResourcesLoadFromLocal, as plain XML or through its ZXT or asset-bundle loaders,
 * chosen by C.IsLoadResource or by a flag. There are three result shapes: key to one value
 * (parsingSingle), key to a whole row (parsingDual), and key to a list of rows (parsingList).
 * Every parse keeps its tree in mNode until ClearData runs. The callback-based methods destroy
 * this component after delivering their result or on an empty filename.
 */
using UnityEngine;
using System.Collections.Generic;

//XMLManager 는 데이터 테이블 XML파일에 액세스하는 매니저
//xml 은 zxt로 압축을 해서 애셋 번들에져 온다
public class XMLManager : MonoBehaviour {
	/// <summary>
	/// Receives parsingSingle's map from each row's key text to one other column's text.
	/// </summary>
	public delegate void FinishedLoad( Dictionary<string, string> dic );
	public delegate void FinishedLoadDual( Dictionary<string, Dictionary<string, string>> dic );
	/// <summary>
	/// Receives parsingList's map, where rows that share a key value are grouped in file order.
	/// </summary>
	public delegate void FinishedLoadList( Dictionary<string, List<Dictionary<string, string>>> dic );
	
	public event FinishedLoad evFinishedLoad;
	public event FinishedLoadDual evFinishedLoadDual;
	public event FinishedLoadList evFinishedLoadList;	

	/// <summary>
	/// Each parse replaces this tree, and ClearData releases it.
	/// </summary>
	private XMLNode mNode;	// 결과 = 파싱된 xml의 노드
	public int nMaxCountInXML;
	
	
	void Start()
	{
	}
	
	void OnDestroy()
	{
		#region .
		ClearData();
		#endregion
	}
	
	public void ClearData()
	{
		if( mNode != null )
			mNode.Clear ();
		mNode = null;
	}
	
	
	/// <summary>
	/// Subscribers are optional. Destroy(this) removes only this component, not its GameObject.
	/// </summary>
	void evLoadComp( string fileContents )
	{
		Dictionary<string, string> dic = null;
		dic = parsingSingle( fileContents );

		if( evFinishedLoad != null )
			evFinishedLoad( dic );

		Destroy( this );
	}
	
	void evLoadCompDual( string fileContents )
	{
		Dictionary<string, Dictionary<string, string>> dic = null;
		dic = parsingDual( fileContents );
		
		if( evFinishedLoadDual != null )
			evFinishedLoadDual( dic );

		Destroy( this );
	}
	
	void evLoadCompList( string fileContents )
	{
		Dictionary<string, List<Dictionary<string, string>>> dic = null;
		dic = parsingList( fileContents );
		
		if( evFinishedLoadList != null )
			evFinishedLoadList( dic );

		Destroy( this );
	}

	
	//새 XML파싱 함수
	Dictionary<string, string> parsingSingle( string fileContents )
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		
		XMLParser parser = new XMLParser();
		mNode = parser.Parse(fileContents);
		
		// Takes the first <rows> element. For <rows
		// key="id"><row><id>7</id><name>Sword</name></row></rows>, the result is "7" mapped to
		// "Sword".
		XMLNode table = mNode.GetNode("rows>0");
		string key = GetXMLAttr( table, "key" );
		
		int nCount = 0;
		// With several non-key columns, strValue ends as the text of whichever one is visited
		// last.
		foreach(XMLNode node in table.GetNodeList("row")) {	// all rows
			string strValue = null;
			string strKey = string.Empty;
			
			foreach (string node2Name in node.Keys) {	// all properties of a row
				// These entries belong to the row itself, so skipping them leaves only child
				// elements to be treated as columns.
				if (node2Name.Equals("_text") || node2Name.Equals("_name"))
					continue;
				// The ">0" suffix selects the first child element with this name.
				XMLNode node2 = node.GetNode(node2Name + ">0");
				if( node2Name.Equals( key ) )
					strKey = GetXMLValue(node2);
				else
					strValue = GetXMLValue(node2);
			}
			// A row without the key column is stored under string.Empty. A repeated key makes
			// Dictionary.Add throw, whereas parsingDual logs and skips.
			dic.Add( strKey, strValue );
			nCount += 1;
		}
		return dic;
	}
	
	Dictionary<string, List<Dictionary<string, string>>> parsingList( string fileContents )
	{
		Dictionary<string, List<Dictionary<string, string>>> dic = new Dictionary<string, List<Dictionary<string, string>>>();
		
		XMLParser parser = new XMLParser();
		mNode = parser.Parse(fileContents);
		
		XMLNode table = mNode.GetNode("rows>0");
		string key = GetXMLAttr( table, "key" );
		// The listKey passed to XMLDeserializeList overrides the table's own key attribute.
		if( !string.IsNullOrEmpty( _customKey ) )
				key = _customKey;
		int nCount = 0;
		foreach(XMLNode node in table.GetNodeList("row")) {	// all rows
			Dictionary<string, string> rowDic = new Dictionary<string,string>();
			string strKey = string.Empty;
			
			foreach (string node2Name in node.Keys) {	// all properties of a row
				if (node2Name.Equals("_text") || node2Name.Equals("_name"))
					continue;
				
				XMLNode node2 = node.GetNode(node2Name + ">0");
				// The key column is also stored in rowDic like any other column.
				if( node2Name.Equals( key ) )
					strKey = GetXMLValue(node2);
				// If a column name repeats within a row, the first value is kept and the later
				// ones are only logged.
				if (rowDic.ContainsKey( GetXMLKey(node2) ))
				{
					Debug.LogWarning("SAME KEY = " + GetXMLKey(node2));
					continue;
				}
				rowDic.Add( GetXMLKey(node2), GetXMLValue(node2) );
			}
			// Two rows with id "3" produce dic["3"] holding both row dictionaries in file order.
			if( dic.ContainsKey( strKey ) )
			{
				dic[strKey].Add( rowDic );
			}
			else
			{
				List<Dictionary<string, string>> newlist = new List<Dictionary<string, string>>();
				newlist.Add( rowDic );
				dic.Add( strKey, newlist );
			}
			nCount += 1;
		}

		return dic;
	}
	
	Dictionary<string, Dictionary<string, string>> parsingDual( string fileContents )
	{
		Dictionary<string, Dictionary<string, string>> dic = new Dictionary<string, Dictionary<string, string>>();
		
		XMLParser parser = new XMLParser();
		mNode = parser.Parse(fileContents);
		
		XMLNode table = mNode.GetNode("rows>0");
		string key = GetXMLAttr( table, "key" );
		int nCount = 0;
		foreach(XMLNode node in table.GetNodeList("row")) {		// all rows
			Dictionary<string, string> rowDic = new Dictionary<string,string>();
			string strKey = string.Empty;
			
			foreach (string node2Name in node.Keys) {	// all properties of a row
				if (node2Name.Equals("_text") || node2Name.Equals("_name"))
					continue;
				
				XMLNode node2 = node.GetNode(node2Name + ">0");
				if( node2Name.Equals( key ) )
					strKey = GetXMLValue(node2);
				if (rowDic.ContainsKey( GetXMLKey(node2) ))			//	한 행 안에 같은 이름이 있으면
				{
					Debug.LogWarning("SAME KEY = " + GetXMLKey(node2));
					continue;
				}
				rowDic.Add( GetXMLKey(node2), GetXMLValue(node2) );
			}
			// The first row with a given key wins, and later duplicates are logged and dropped.
			if( dic.ContainsKey( strKey ) )
				Debug.LogWarning("SAME KEY = " + strKey);
			else
				dic.Add( strKey, rowDic );
			nCount += 1;
		}
		
		return dic;
	}
	
	
	/// <summary>
	/// Stays set on the instance after XMLDeserializeList assigns it, so later parsingList calls
	/// reuse it.
	/// </summary>
	private string _customKey;
	
	public void XMLDeserializeAsync( string filename, FinishedLoad func )
	{
		// Adds to existing subscribers, so every handler registered on this instance receives the
		// result.
		evFinishedLoad += func;
		
		if( !string.IsNullOrEmpty( filename ) )
		{
			// True reads plain XML from resources. False reads the compressed ZXT text.
			if( C.IsLoadResource )
			{
				string fileContents = ResourcesLoadFromLocal.LoadFromResourceXML(filename);		//	문자열만 읽어온다
				Dictionary<string, string> dic = parsingSingle( fileContents );
				evFinishedLoad( dic );
				Destroy( this );
			}
			else
			{
				string fileContents = null;
				evLoadComp( ResourcesLoadFromLocal.LoadFromResourceZXT(filename) );
			}
		}
		else
		{
			// With an empty filename, no callback fires and the component is removed.
			Destroy( this );
		}
	}
	
	public void XMLDeserialize( string filename, out Dictionary<string, string> dic, bool isLoadResource )
	{
		if( string.IsNullOrEmpty( filename ) )
		{
			dic = null;
			return;
		}
		// When false, no load is attempted and dic is null.
		if( isLoadResource )
		{
			string fileContents = ResourcesLoadFromLocal.LoadFromResourceXML(filename);
			dic = parsingSingle( fileContents );
		}
		else
		{
			dic = null;
		}
	}
	
	public void XMLDeserialize( string filename, out Dictionary<string, string> dic )
	{
		if( string.IsNullOrEmpty( filename ) )
		{
			dic = null;
			return;
		}
		if( C.IsLoadResource )
		{
			string fileContents = ResourcesLoadFromLocal.LoadFromResourceXML(filename);
			dic = parsingSingle( fileContents );
		}
		else
		{
			dic = null;
		}
	}
	
	public void XMLDeserializeList( string filename, string listKey, FinishedLoadList func )
	{
		// Assignment replaces any earlier handler instead of adding to it.
		evFinishedLoadList = func;
		_customKey = listKey;
		if( !string.IsNullOrEmpty( filename ) )
		{
			if( C.IsLoadResource )
			{
				string fileContents = ResourcesLoadFromLocal.LoadFromResourceXML(filename);
				Dictionary<string, List<Dictionary<string, string>>> dic = parsingList( fileContents );
				evFinishedLoadList( dic );
				Destroy( this );
			}
			else			
			{
				string fileContents = null;
				evLoadCompList( ResourcesLoadFromLocal.LoadFromResourceZXT(filename) );
			}
		}
		else
		{
			Destroy( this );
		}
	}
	
	public void XMLDeserializeDual( string filename, FinishedLoadDual func )
	{
		evFinishedLoadDual = func;
		
		if( !string.IsNullOrEmpty( filename ) )
		{
			if( C.IsLoadResource )
			{
				string fileContents = ResourcesLoadFromLocal.LoadFromResourceXML(filename);
				Dictionary<string, Dictionary<string, string>> dic = parsingDual( fileContents );
				evFinishedLoadDual( dic );
				Destroy( this );
			}
			else
			{
				string fileContents = null;
				evLoadCompDual( ResourcesLoadFromLocal.LoadFromResourceZXT(filename) );
			}
		}
		else
		{
			Destroy( this );
		}
	}
	//전통적인 컴플리트 xml로딩 및 파싱 함수
	public void XMLDeserialize( string filename, out Dictionary<string, Dictionary<string, string>> dic, bool isResourceLoad )
	{
		if( string.IsNullOrEmpty( filename ) )
		{
			dic = null;
			return;
		}
		
		string fileContents = null;
		if( isResourceLoad )
		{
			fileContents = ResourcesLoadFromLocal.LoadFromResourceXML(filename);
		}
		else
		{
			// The asset-bundle loader's result is cast to string before parsing.
			fileContents = (string)ResourcesLoadFromLocal.LoadFromAssetBundle(filename, typeof(TextAsset));
		}
		
		dic = parsingDual( fileContents );
	}
	public void XMLDeserialize( string filename, out Dictionary<string, Dictionary<string, string>> dic )
	{
		// Delegates to the overload above, with the global C.IsLoadResource choosing the source.
		XMLDeserialize( filename, out dic, C.IsLoadResource );
	}
	
	/// <summary>
	/// Any exception from GetValue yields string.Empty instead of propagating.
	/// </summary>
	string GetXMLKey(XMLNode node)
	{
		try
		{
			return node.GetValue("_name");
		}
		catch
		{
			return string.Empty;
		}
	}
	string GetXMLValue(XMLNode node)
	{
		try
		{
			return node.GetValue("_text");
		}
		catch
		{
			return string.Empty;
		}
	}
	
	
	/// <summary>
	/// Attributes are looked up with an "@" prefix. If the key attribute is missing, key becomes
	/// empty, no column matches, and every row is keyed by string.Empty.
	/// </summary>
	string GetXMLAttr(XMLNode node, string attr)
	{
		try
		{
			return node.GetValue("@"+attr);
		}
		catch
		{
			Debug.Log("GetXMLAttr exception");
			return string.Empty;
		}
	}
}
