/*
 * Reads comma-separated text either from a Resources TextAsset or, when C.IsLoadResource is false,
 * through ResourcesLoadFromLocal.LoadTextForDocumentsFile. It returns either the first column of
 * every line or a table keyed by the first column. Lines are split on '\n' and fields on ',', with
 * no support for quoted fields.
 */
using UnityEngine;
using System.Collections.Generic;


public class csCSVParser : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public List<string> LoadCSVFileToList(string path) {
		List<string> ret_list = new List<string>();
		if (C.IsLoadResource) {
			string str = string.Empty;
			TextAsset temp_TA = (TextAsset)(Resources.Load (path)); 
			str = temp_TA.text;
			// Splitting on '\n' alone leaves any '\r' at the end of each line's last field.
			string[] lines = str.Split ("\n" [0]);

			foreach (string line in lines) {
				// Header lines and empty lines are included too, with an empty line giving "".
				ret_list.Add (line.Split (',') [0]);
			}
			return ret_list;
		} else {
			string[] lines = ResourcesLoadFromLocal.LoadTextForDocumentsFile(path);

			foreach (string line in lines) {
				ret_list.Add (line.Split (',') [0]);
			}
			return ret_list;
		}
	}

	public Dictionary<string, Dictionary<string, string>> LoadCSVFile(string path) {
		if (C.IsLoadResource) {
			string str = string.Empty;
			TextAsset temp_TA = (TextAsset)(Resources.Load (path)); 
			str = temp_TA.text;
			string[] lines = str.Split ("\n" [0]);

			return ParseTString(lines);
		}	else {
			string[] lines = ResourcesLoadFromLocal.LoadTextForDocumentsFile (path);
			return ParseTString (lines);
		}
	}

	/// <summary>
	/// Row 0 supplies the column keys, row 1 is skipped, and every later row becomes a dictionary
	/// of key to field. For example, lines "id,name", "x,y", "a,b" give {"a":
	/// {"id":"a","name":"b"}}.
	/// </summary>
	private Dictionary<string, Dictionary<string, string>> ParseTString(string[] strLine) {
		int j = 0;
		string[] keys = null;

		Dictionary<string, Dictionary<string, string>> tm_dic_tm = new Dictionary<string, Dictionary<string, string>>();

		foreach (string line in strLine) {
			string[] data = line.Split(',');

			if (j == 0) {
				keys = data;
			} else if (j > 1) {
				int i = 0;
				Dictionary<string, string> tempDic = new Dictionary<string, string>();
				
				foreach (string str in data) {
					tempDic.Add(keys[i], str);
					i++;
				}

				// Dictionary.Add throws when a first-column value repeats, for example a second
				// empty line.
				tm_dic_tm.Add(data[0], tempDic);
			}
			j++;
		}

		return tm_dic_tm;
	}
}
