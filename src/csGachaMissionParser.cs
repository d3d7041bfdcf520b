using UnityEngine;

public class csGachaMissionParser : csXmlParserBase
{
}
