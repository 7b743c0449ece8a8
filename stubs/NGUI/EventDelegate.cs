// Stand-in for NGUI's EventDelegate: a callback held in a button's or tween's list.
using System.Collections.Generic;

public class EventDelegate {
	public delegate void Callback();

	Callback callback;

	public EventDelegate(Callback call) {
		callback = call;
	}

	public void Execute() {
		if (callback != null) {
			callback();
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback call) {
		if (list == null) {
			return null;
		}
		foreach (EventDelegate del in list) {
			if (del.callback == call) {
				return del;
			}
		}
		EventDelegate added = new EventDelegate(call);
		list.Add(added);
		return added;
	}

	public static bool Remove(List<EventDelegate> list, Callback call) {
		if (list == null) {
			return false;
		}
		for (int i = 0; i < list.Count; i++) {
			if (list[i].callback == call) {
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	// Runs a copy, so a callback may change the list while it runs.
	public static void Execute(List<EventDelegate> list) {
		if (list == null) {
			return;
		}
		foreach (EventDelegate del in new List<EventDelegate>(list)) {
			del.Execute();
		}
	}
}
