/// <summary>
/// ガチャ結果情報。
/// </summary>
public class csGachaResultInfo
{
    // Gacha_Tarot_Id.
    private string _tarotId;

    private string _text;
    private int _coin;

    /// <summary>
    /// constructor.
    /// </summary>
    public csGachaResultInfo(string tarotId, string text, int coin) 
    {
        // Stores the values as given. ShowEffect starts false so no effect is shown until code
        // sets it.
        this._tarotId = tarotId;
        this._text = text;
        this._coin = coin;
        this.ShowEffect = false;
    }

    public string TarotId { get { return this._tarotId; } }
    public int TargetIndex { get { return csAssistFunc.ToInt(this._tarotId); } }
    /// <summary>
    /// One more than the coin value: a result with 2 coins has card number 3.
    /// </summary>
    public int CardNumber { get { return this._coin + 1; } }
    public string Text { get { return this._text; } }
    public int Coin { get { return this._coin; } }
    public bool ShowEffect { get; set; }
}
