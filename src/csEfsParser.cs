using UnityEngine;

public class csEfsParser : csXmlParserBase
{
}
