/*
 * Holds one choice entry: ids, link, text, type and a correctness flag.
 */
using UnityEngine;

public class SelectData {

	public string localId;
	public string masterId;
	public string link;
	public string text;
	public string type;
	public bool isCorrect;
}
