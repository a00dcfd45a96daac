// Stand-in for the analytics service: keeps and logs the events and profile values it is given;
// sends nothing.
using System.Collections.Generic;
using UnityEngine;

public static class Mixpanel
{
	public static string Token;
	public static bool EnableLogging;
	public static bool Active;
	public static Dictionary<string, object> SuperProperties = new Dictionary<string, object>();
	/// <summary>What was sent, in order: events by name, profile values as "profile".</summary>
	public static readonly List<KeyValuePair<string, object>> Sent = new List<KeyValuePair<string, object>>();

	static void Keep(string name, object value)
	{
		Sent.Add(new KeyValuePair<string, object>(name, value));
		if (EnableLogging) Debug.Log("Mixpanel: " + name + " " + value);
	}
	public static void SendEvent(string name) => Keep(name, null);
	public static void SendEvent(string name, Dictionary<string, object> properties) => Keep(name, properties);
	public static void SetProfile(string distinctId) => Keep("profile", distinctId);
	public static void SetProfileADD(string name, int amount) => Keep("profile", name + " += " + amount);
	public static void SetProfileCustomParam(string name, object value) => Keep("profile", name + " = " + value);
	public static void SetProfilePurchase(float amount, string product) => Keep("profile", "purchase " + product + " " + amount);
}
