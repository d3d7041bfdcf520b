// Stand-in for the Adjust analytics SDK (namespace com.adjust.sdk).
// Written for this project from its caller in src (csAdjustManager.cs): it accepts the
// configuration and the events and records them; nothing is sent anywhere.
using System.Collections.Generic;

namespace com.adjust.sdk
{
	public enum AdjustEnvironment
	{
		Sandbox,
		Production
	}

	public enum AdjustLogLevel
	{
		Verbose,
		Assert
	}

	public class AdjustConfig
	{
		string _appToken;
		AdjustEnvironment _environment;
		bool _startAutomatically;
		AdjustLogLevel _logLevel;

		public AdjustConfig(string appToken, AdjustEnvironment environment) {
			_appToken = appToken;
			_environment = environment;
		}

		public void setStartAutomatically(bool startAutomatically) {
			_startAutomatically = startAutomatically;
		}

		public void setLogLevel(AdjustLogLevel logLevel) {
			_logLevel = logLevel;
		}
	}

	public class AdjustEvent
	{
		string _eventToken;
		double _revenue;
		string _currency;
		List<KeyValuePair<string, string>> _partnerParameters = new List<KeyValuePair<string, string>>();

		public AdjustEvent(string eventToken) {
			_eventToken = eventToken;
		}

		public void addPartnerParameter(string key, string value) {
			_partnerParameters.Add(new KeyValuePair<string, string>(key, value));
		}

		public void setRevenue(double amount, string currency) {
			_revenue = amount;
			_currency = currency;
		}
	}

	public class Adjust
	{
		static AdjustConfig _config;
		static List<AdjustEvent> _trackedEvents = new List<AdjustEvent>();

		public static void start(AdjustConfig adjustConfig) {
			_config = adjustConfig;
		}

		public static void trackEvent(AdjustEvent adjustEvent) {
			_trackedEvents.Add(adjustEvent);
		}
	}
}
