// Stand-in for the Google Analytics V3 plug-in (an outside analytics service): each hit is logged
// and kept in Hits.
using System.Collections.Generic;
using UnityEngine;

public class EventHitBuilder
{
	public string category, action, label;
	public long value;
	public EventHitBuilder SetEventCategory(string text) { category = text; return this; }
	public EventHitBuilder SetEventAction(string text) { action = text; return this; }
	public EventHitBuilder SetEventLabel(string text) { label = text; return this; }
	public EventHitBuilder SetEventValue(long number) { value = number; return this; }
	public override string ToString() { return category + " / " + action + " / " + label + " / " + value; }
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public readonly List<string> Hits = new List<string>();

	public void LogEvent(EventHitBuilder builder) { Send("event: " + builder); }

	public void LogScreen(string title) { Send("screen: " + title); }

	void Send(string hit)
	{
		Hits.Add(hit);
		Debug.Log("Analytics " + hit);
	}
}
