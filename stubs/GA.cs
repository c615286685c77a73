// Plain stand-in for the GameAnalytics SDK (design events), written for this project from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GA
{
	public static readonly List<string> Events = new List<string>();
	public static readonly GA_API API = new GA_API();

	static GA()
	{
		Host.Resetting += Events.Clear;
	}

	public class GA_API
	{
		public readonly GA_Design Design = new GA_Design();
	}

	public class GA_Design
	{
		public void NewEvent(string eventName)
		{
			Console.WriteLine("GA: " + eventName);
			Events.Add(eventName);
		}
	}
}
