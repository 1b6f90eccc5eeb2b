// Stand-in for the analytics service: it records each event sent, with its values, and sends nothing.
using System.Collections.Generic;

public static class AnalyticsService
{
	public static readonly List<string> sentEvents = new List<string>();

	public static void SendEvent(string eventName, params object[] values)
	{
		sentEvents.Add(eventName + "(" + string.Join(", ", values) + ")");
	}
}
