// Stand-in for the string-keyed event messenger the scripts use: listeners by event name;
// Broadcast calls them; a broadcast nobody listens to does nothing.
using System;
using System.Collections.Generic;

/// <summary>
/// Listeners combine into one delegate per event name; Broadcast casts it to its own callback type,
/// so unknown names or mismatched types do nothing.
/// </summary>
public delegate void Callback ();
public delegate void Callback<T> (T arg1);
public delegate void Callback<T, U> (T arg1, U arg2);

static internal class MessengerInternal
{
	static internal Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate> ();

	static internal void Add (string eventType, Delegate handler)
	{
		eventTable.TryGetValue (eventType, out Delegate d);
		eventTable [eventType] = Delegate.Combine (d, handler);
	}

	static internal T Get<T> (string eventType) where T : Delegate
	{
		eventTable.TryGetValue (eventType, out Delegate d);
		return d as T;
	}
}

public static class Messenger
{
	public static void AddListener (string eventType, Callback handler) { MessengerInternal.Add (eventType, handler); }
	public static void Broadcast (string eventType) { MessengerInternal.Get<Callback> (eventType)?.Invoke (); }
}

public static class Messenger<T>
{
	public static void AddListener (string eventType, Callback<T> handler) { MessengerInternal.Add (eventType, handler); }
	public static void Broadcast (string eventType, T arg1) { MessengerInternal.Get<Callback<T>> (eventType)?.Invoke (arg1); }
}

public static class Messenger<T, U>
{
	public static void AddListener (string eventType, Callback<T, U> handler) { MessengerInternal.Add (eventType, handler); }
	public static void Broadcast (string eventType, T arg1, U arg2) { MessengerInternal.Get<Callback<T, U>> (eventType)?.Invoke (arg1, arg2); }
}
