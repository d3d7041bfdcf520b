using UnityEngine;


/// <summary>
/// ストーリーロード中の画面
/// </summary>
public class csLoadStoryPage : MonoBehaviour
{
    /// <summary>
    /// プロセスの種類
    /// </summary>
    [SerializeField]
    private UILabel _labelProcessName;
    /// <summary>
    /// プロセスのパーセント
    /// </summary>
    [SerializeField]
    private UILabel _labelPercent;
    /// <summary>
    /// プロセスのメモリ
    /// </summary>
    [SerializeField]
    private UILabel _labelSerializeField;
    
    /// <summary>
    /// プロセスの種類を返す
    /// </summary>
    public UILabel LabelProcessName
    {
        get { return _labelProcessName; }
    }

    /// <summary>
    /// プロセスのパーセントを返す
    /// </summary>
    public UILabel LabelPercent
    {
        get { return _labelPercent; }
    }

    /// <summary>
    /// プロセスのメモリを返す
    /// </summary>
    public UILabel LabelSerializeField
    {
        get { return _labelSerializeField; }
    }

	private void Awake() 
	{

	}
	private void OnDestroy()
	{

	}

    /// <summary>
    /// プロセスのメモリを出力する
    /// </summary>
    /// <param name="mem"></param>
    public void UpdateProcMem(string mem)
    {
        // Each label is optional; when it is not assigned, its update is skipped quietly.
        if (this.LabelSerializeField != null)
        {
            this.LabelSerializeField.text = mem;
        }
    }

    /// <summary>
    /// プロセスの％を出力する
    /// </summary>
    /// <param name="per"></param>
    public void UpdateProcPer(string per)
    {
        // The text is shown as given, so the caller supplies any percent sign.
        if (this.LabelPercent != null)
        {
            this.LabelPercent.text = per;
        }
    }

    /// <summary>
    /// プロセスの名前を記述する
    /// </summary>
    public void UpdateProcName(string name)
	{
        if (this.LabelProcessName != null)
        {
            this.LabelProcessName.text = name;
        }
	}




}
