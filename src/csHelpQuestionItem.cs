/*
 * A list item that loads itself from a prefab, shows a title, and reports its index through
 * evSelectedItem when selected. GetItem loads and initialises it, Start reapplies the stored title
 * to the label, and OnDestroy drops all subscribers.
 */
using UnityEngine;

public class csHelpQuestionItem : csThiefListItemBase
{
	public delegate void SelectedItem(int index);

	[SerializeField]
	private UILabel _titleLabel;

	/// <summary>
	/// Stays at -1 until Init runs. That value is what would be reported if selection happened
	/// first.
	/// </summary>
	private int _index = -1;

	private string _title = string.Empty;

	public event csHelpQuestionItem.SelectedItem evSelectedItem;

	public static csHelpQuestionItem GetItem(GameObject parent, int index, string title)
	{
		string kFilePath = "Project/Thief/Prefabs/Help/HelpQuestionItem";
		GameObject gameObject = csAssistFunc.LoadResObj(parent, kFilePath);
		csHelpQuestionItem component = gameObject.GetComponent<csHelpQuestionItem>();
		component.Init(index, title);
		return component;
	}

	private void Start()
	{
		this._titleLabel.text = this._title;
	}

	private void OnDestroy()
	{
		this.evSelectedItem = null;
	}

	private void Init(int index, string title)
	{
		this._index = index;
		this._title = title;
		this._titleLabel.text = title;
	}

	public void OnSelectItem()
	{
		if (this.evSelectedItem != null)
		{
			this.evSelectedItem(this._index);
		}
	}
}
