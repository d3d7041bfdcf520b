using UnityEngine;

public class csEyeOffsetParser : csXmlParserBase
{
}
