using UnityEngine;

public class csMemoParser : csXmlParserBase
{
}
