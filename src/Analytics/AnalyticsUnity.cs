using UnityEngine;

namespace Analytics
{
	/// <summary>
	/// Log verbosity levels, from none to all.
	/// </summary>
	public enum LogLevel {
		/// Logging will be disabled.
		None,
		/// Only critical messages will be logged.
		CriticalOnly,
		/// Debug information will be logged.
		Debug,
		/// All logging will be enabled.
		All
	}

	/// <summary>
	/// The user's gender as passed to analytics.
	/// </summary>
	public enum UserGender {
		/// The user has not established their gender.
		None,
		/// Male users
		Male,
		/// Female users
		Female
	}

	/// <summary>
	/// Results of recording an analytics event. Every value except Recorded means the event was not
	/// recorded when the call was made.
	/// </summary>
	public enum EventRecordStatus{
		/// Failed to record event.
		Failed,
		/// Event was recorded.
		Recorded,
		/// Maximum number of unique events per version was exceeded.
		UniqueCountExceeded,
		/// Maximum number of event parameters was exceeded.
		ParamsCountExceeded,
		/// Maximum number of simultaneous timed events was exceeded.
		LogCountExceeded,
		/// Logging of the event was delayed.
		LoggingDelayed
	}
}
