// Stand-in for Microsoft App Center (Microsoft.AppCenter, .Analytics, .Crashes): nothing is sent
// anywhere; the calls are only recorded in memory.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
	public enum LogLevel
	{
		Verbose,
		Debug,
		Info,
		Warn,
		Error,
		Assert,
		None
	}

	public static class AppCenter
	{
		public static LogLevel LogLevel { get; set; } = LogLevel.Assert;
		public static string AppSecret { get; private set; }
		public static string UserId { get; private set; }
		public static IReadOnlyList<Type> Services { get; private set; } = new Type[0];

		public static void Start(string appSecret, params Type[] services)
		{
			AppSecret = appSecret;
			Services = services;
		}

		public static void SetUserId(string userId)
		{
			UserId = userId;
		}
	}
}

namespace Microsoft.AppCenter.Analytics
{
	public static class Analytics
	{
		/// <summary>
		/// The real Analytics class has no such list. Here every TrackEvent call is only appended
		/// to it, using the list itself as the lock.
		/// </summary>
		public static readonly List<KeyValuePair<string, IDictionary<string, string>>> TrackedEvents =
			new List<KeyValuePair<string, IDictionary<string, string>>>();

		public static void TrackEvent(string name, IDictionary<string, string> properties = null)
		{
			lock (TrackedEvents)
			{
				TrackedEvents.Add(new KeyValuePair<string, IDictionary<string, string>>(name, properties));
			}
		}
	}
}

namespace Microsoft.AppCenter.Crashes
{
	public static class Crashes
	{
		/// <summary>
		/// The real Crashes class has no such list either.
		/// </summary>
		public static readonly List<KeyValuePair<Exception, IDictionary<string, string>>> TrackedErrors =
			new List<KeyValuePair<Exception, IDictionary<string, string>>>();

		public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
		{
			lock (TrackedErrors)
			{
				TrackedErrors.Add(new KeyValuePair<Exception, IDictionary<string, string>>(exception, properties));
			}
		}
	}
}
