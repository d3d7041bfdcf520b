/// <summary>
/// Holds a title, a thumbnail and a date parsed from text in the form yyyy-MM-dd HH:mm:ss, all
/// read-only after construction.
/// </summary>
public class ThiefAnotherData
{
	private string            _title;
	private string            _thumbnail;
	private System.DateTime   _dateTime = System.DateTime.Now;


	public ThiefAnotherData( string ssDate, string title,  string thumbnail )
	{
		// TryParseExact always writes its out value, DateTime.MinValue on failure, so the Now
		// initializer never survives construction.
		System.DateTime.TryParseExact (ssDate, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out _dateTime );
		_title      = title;
		_thumbnail  = thumbnail;
	}


	public System.DateTime SSDate
	{
		get { return _dateTime; }
	}

	public string Title
	{
		get { return _title; }
	}
    
	public string Thumbnail
	{
		get { return _thumbnail; }
	}
}
