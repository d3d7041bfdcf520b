// Stands in for NGUI (the UI toolkit): UIInput, a text field showing its value in its label.
// Written for this project from its callers. There is no keyboard here: the value is what is set on it.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	static UIInput selection;

	public UILabel label;
	public Color activeTextColor = Color.white;

	[SerializeField] string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null) label.text = mValue;
		}
	}

	public string text
	{
		get { return value; }
		set { this.value = value; }
	}

	/// Whether the field has the keyboard focus; one field at a time.
	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) selection = this;
			else if (selection == this) selection = null;
		}
	}
}
