using UnityEngine;
using System;

/// <summary>
/// 時計（サーバータイム）.
/// </summary>
public class csTimeChecker
{
	/// <summary>
	/// 取得フォーマット.
	///  yyyy:年
	///  MM:月
	///  dd:日
	///  HH:時（24h）
	///  mm:分
	///  ss:秒
	/// </summary>
	private const string kDATE_FORMAT = "yyyy/MM/dd HH:mm:ss";

	/// <summary>
	/// 取得フォーマット.
	/// </summary>
	private const string kTIME_FORMAT = "HH:mm:ss";

	/// <summary>
	/// The difference ticks.
	/// </summary>
	private long difTicks = 0;

	public csTimeChecker()
	{
	}

	/// <summary>
	/// このクラスのインスタンスを返します.
	/// </summary>
	/// <value>The instance.</value>
	private static csTimeChecker _instance = null;
	private static csTimeChecker Instance
	{
		get{
			if (_instance == null) {
				_instance = new csTimeChecker ();
			}
			return _instance;
		}
	}

	/// <summary>
	/// このクラスのインスタンスを返します.
	/// </summary>
	/// <value>The get instance.</value>
	public static csTimeChecker getInstance {
		get{ return Instance; }
	}


	/// <summary>
	/// サーバー時間をセットする.
	/// </summary>
	/// <param name="time">Time.</param>
	public void setServerTime(string time)
	{
		if(string.IsNullOrEmpty(time)){
			return;
		}
		// ParseExact throws for text not in kDATE_FORMAT. The invariant culture's date and time
		// separators and Gregorian calendar apply.
		dtSer = DateTime.ParseExact(time, kDATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
		// Server minus device clock in 100 ns ticks: server 12:00:10 against device 12:00:00 gives
		// 100,000,000. A null or empty string keeps the previous offset.
		difTicks = dtSer.Ticks - DateTime.Now.Ticks;
	}

	/// <summary>
	/// ターゲットの時間.
	/// </summary>
	/// <returns>The time left.</returns>
	/// <param name="targetTime">Target time.</param>
	public string getTimeLeft(string targetTime)
	{
		if(string.IsNullOrEmpty(targetTime)){
			return string.Empty;
		}

		// ターゲット（xml・load.php）を取得する。
		DateTime dtTarget = DateTime.ParseExact(targetTime, kDATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);

		// 時間チェック.
		DateTime now = DateTime.Now.AddTicks(difTicks);

		// 引く.
		long left = dtTarget.Ticks - now.Ticks;
		if(0 >= left){
			return string.Empty;
		}
		// Ticks are formatted as a time of day, so whole days are dropped: 26 hours left shows
		// "02:00:00".
		return (new DateTime(left).ToString(kTIME_FORMAT));
	}

	/// <summary>
	/// Gets the time left.
	/// </summary>
	/// <returns><c>true</c>, if time left was gotten, <c>false</c> otherwise.</returns>
	/// <param name="targetTime">Target time.</param>
	/// <param name="strCount">String count.</param>
	/// <param name="count">Count.</param>
	public bool getTimeLeft(string targetTime, out string strCount, out long count)
	{
		// "0" is treated as no target, the same as an empty string.
		if(string.IsNullOrEmpty(targetTime) || targetTime.Equals("0")){
			strCount = string.Empty;
			count = 0;
			return false;
		}

		// ターゲット（xml・load.php）を取得する。
		DateTime dtTarget = DateTime.ParseExact(targetTime, kDATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);

		// 時間チェック.
		DateTime now = DateTime.Now.AddTicks(difTicks);

		// 引く.
		count = dtTarget.Ticks - now.Ticks;

		// この時間と比べる（文字にする為）.
		if(0 >= count){
			strCount = string.Empty;
			count = 0;
			return false;
		}

		// count stays in ticks for the caller: 90 s left gives 900,000,000 and "00:01:30".
		DateTime countTime = new DateTime(count);
		strCount = countTime.ToString(kTIME_FORMAT);

		return true;
	}

	/// <summary>
	/// Gets the time left.
	/// </summary>
	/// <returns>The time left.</returns>
	/// <param name="targetTime">Target time.</param>
	/// <param name="secMax">Sec max.</param>
	public float getTimeLeft(string targetTime, long secMax)
	{
		if(string.IsNullOrEmpty(targetTime) || targetTime.Equals("0")){
			return 0;
		}
		
		// ターゲット（xml・load.php）を取得する。
		DateTime dtTarget = DateTime.ParseExact(targetTime, kDATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
		// 時間チェック.
		DateTime now = DateTime.Now.AddTicks(difTicks);
		// TotalSeconds is truncated below, so less than one second left counts as reached.
		var span = dtTarget - now;

		//-- たし：秒に変換する.
		long second = (long)span.TotalSeconds;

		// 引く.
		if(0 >= second){
			// 満了.
			return 1f;
		}
		else if(secMax < second){
			// 保険.
			return 0f;
		}
		else{
			// Progress toward the target: secMax 3600 with 900 s left gives 0.75. A secMax of zero
			// or less never reaches this line, because second is positive here.
			return 1f - (float)second / (float)secMax;
		}
	}

	/// <summary>
	/// サーバー時間を取得.
	/// </summary>
	/// <returns>The server date.</returns>
	public DateTime getServerDate()
	{
		// Returns the value stored by the last setServerTime, not advanced since; before any call
		// it is default(DateTime). dtSer is static and shared by all instances, while difTicks
		// belongs to each instance.
		return dtSer;
	}

	/// <summary>
	/// デバイス時間を取得.
	/// </summary>
	/// <returns>The device date.</returns>
	public DateTime getDeviceDate()
	{
		// Despite the name, this is the device clock shifted by the server offset.
		return DateTime.Now.AddTicks(difTicks);
	}

	/// <summary>
	/// サーバのDateTimeを定義
	/// </summary>
	private static DateTime dtSer = new DateTime();

	
	/// <summary>
	/// DateTimeの加工する
	/// </summary>
	/// <param name="str">変換するString</param>
	/// <returns>変換したDateTime</returns>
	public DateTime getDateTimeFromStr(string str)
	{
		DateTime dt;
		
		if (!DateTime.TryParseExact(
				str,
				kDATE_FORMAT, 
				null,
				System.Globalization.DateTimeStyles.None, 
				out dt)) {
			// Null or malformed input falls back to the plain device clock, without the server
			// offset.
			dt = DateTime.Now;
		}
		
		return dt;
	}

	/// <summary>
	/// 指定した時刻から、指定した時間を足した結果を返す
	/// </summary>
	public static string GetDateTimeAddHour(string targetTime, int addHour)
	{
		if(string.IsNullOrEmpty(targetTime) || targetTime.Equals("0")){
			return string.Empty;
		}
		
		// ターゲット（xml・load.php）を取得する。
		DateTime dtTarget = DateTime.ParseExact(targetTime, kDATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
		// No server offset is applied. A negative addHour moves back, and 23:00 plus 2 hours rolls
		// to 01:00 of the next day.
		dtTarget = dtTarget.AddHours(addHour);
		return dtTarget.ToString(kDATE_FORMAT);
	}

	/// <summary>
	/// Uses the same format as parsing, so the string reads back with ParseExact; fractions of a
	/// second are dropped.
	/// </summary>
	public static string ConvertDateTimeToStr(DateTime dt)
	{
		return dt.ToString(kDATE_FORMAT);
	}
}
