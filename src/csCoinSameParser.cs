/// <summary>
/// Subclass of csXmlParserBase that adds and overrides nothing.
/// </summary>
public class csCoinSameParser : csXmlParserBase {
}
