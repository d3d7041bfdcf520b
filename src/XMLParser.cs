using System.Xml;

/// <summary>
/// Builds the XMLNode tree of an XML text (see csXMLParser.cs). Every element is an XMLNode holding
/// "_name" (its tag), "_text" (its own text, "" when none), "@name" for each attribute, and for each
/// child tag an XMLNodeList of those children in document order. The returned node stands for the
/// document, so the root element is reached as e.g. "rows>0".
/// </summary>
public class XMLParser
{
	public XMLNode Parse(string content)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(content);

		XMLNode rootNode = new XMLNode();
		rootNode["_text"] = string.Empty;
		addChildren(rootNode, doc);
		return rootNode;
	}

	private void addChildren(XMLNode node, XmlNode xml)
	{
		foreach (XmlNode child in xml.ChildNodes) {
			switch (child.NodeType) {
			case XmlNodeType.Element:
				XMLNode childNode = new XMLNode();
				childNode["_name"] = child.Name;
				childNode["_text"] = string.Empty;
				foreach (XmlAttribute attr in child.Attributes) {
					childNode["@" + attr.Name] = attr.Value;
				}
				addChildren(childNode, child);

				XMLNodeList list = node[child.Name] as XMLNodeList;
				if (list == null) {
					list = new XMLNodeList();
					node[child.Name] = list;
				}
				list.Push(childNode);
				break;
			case XmlNodeType.Text:
			case XmlNodeType.CDATA:
				node["_text"] = (string)node["_text"] + child.Value;
				break;
			}
		}
	}
}
