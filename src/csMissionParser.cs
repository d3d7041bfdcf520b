using UnityEngine;

public class csMissionParser : csXmlParserBase
{
}
