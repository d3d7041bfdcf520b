using UnityEngine;

public class csFadeParser : csXmlParserBase
{
}
