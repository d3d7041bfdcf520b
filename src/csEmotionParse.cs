using UnityEngine;

public class csEmotionParse : csXmlParserBase
{
}
