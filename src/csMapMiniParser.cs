using UnityEngine;

public class csMapMiniParser : csXmlParserBase
{
	public class RowData
	{
	}
}
