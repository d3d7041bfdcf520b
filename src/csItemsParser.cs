using UnityEngine;

public class csItemsParser : csXmlParserBase
{
}
