/*
 * Holds parsed XML as nested hashtables: each XMLNode maps names to strings, child nodes or
 * XMLNodeLists. The typed getters walk a '>'-separated path and cast the result, giving null when
 * the type differs.
 */
using System;
using System.Collections;

// XMLフォーマットファイルをパースするためのクラス型
public class XMLNode : Hashtable
{
	// 指定されたパスが配列を指していればXMLNodeListを、
	// 単一ノードを指していればXMLNode、
	// それ以外はString型の値を返す
	public XMLNodeList GetNodeList(string path)
	{
		return GetObject(path) as XMLNodeList;
	}
	public XMLNode GetNode(string path)
	{
		return GetObject(path) as XMLNode;
	}
	public string GetValue(string path)
	{
		return GetObject(path) as string;
	}
	
	private object GetObject(string path)
	{
		string[] steps = path.Split('>');
		XMLNode node = this;
		XMLNodeList list = null;
		bool isList = false;
		
		// Only lists are walked through: "a>0>b" takes list a, then its first node, then value b.
		// A non-list value found before the last step ends the search early, is logged and is
		// returned.
		for (int i = 0; i < steps.Length; i++) {
			if (isList) {
				node = (XMLNode)list[int.Parse(steps[i])];
				isList = false;
			} else {
				object obj = node[steps[i]];
				if (obj is ArrayList) {
					list = (XMLNodeList)(obj as ArrayList);
					isList = true;
				} else {
					if (i != steps.Length - 1) {
						string resultPath = "";
						for (int j = 0; j <= i; j++) {
							resultPath += ">" + steps[j];
						}
						UnityEngine.Debug.Log("xml path search truncated. Wanted: " + path + " got: " + resultPath);
					}
					return obj;
				}
			}
		}
		if (isList == true) {
			return list;
		}
		return node;
	}
}

// XMLNodeの配列をスタック的に扱うための配列型
public class XMLNodeList : ArrayList {
	public XMLNode Pop() {
		XMLNode node = null;
		node = (XMLNode)this[Count - 1];
		Remove(node);
		return node;
	}
	public int Push(XMLNode item) {
		Add(item);
		return Count;
	}
}
