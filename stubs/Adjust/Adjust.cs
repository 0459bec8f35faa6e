// Stand-in for the Adjust SDK (com.adjust.sdk, attribution and analytics). Nothing is sent:
// trackEvent records the event in Adjust.TrackedEvents.
using System.Collections.Generic;

namespace com.adjust.sdk
{
	public static class Adjust
	{
		public static readonly List<AdjustEvent> TrackedEvents = new List<AdjustEvent>();

		public static void trackEvent(AdjustEvent adjustEvent)
		{
			TrackedEvents.Add(adjustEvent);
		}
	}

	public class AdjustEvent
	{
		public string EventToken { get; }
		public double? Revenue { get; private set; }
		public string Currency { get; private set; }

		public AdjustEvent(string eventToken)
		{
			EventToken = eventToken;
		}

		public void setRevenue(double amount, string currency)
		{
			Revenue = amount;
			Currency = currency;
		}
	}
}
