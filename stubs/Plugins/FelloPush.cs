// Stand-in for the Fello push SDK: prints the local notification it would schedule.
using System;
using System.Globalization;
using UnityEngine;

public class FelloPush : MonoBehaviour {
	public void ScheduleLocalNotification(string text, DateTime date, string id) {
		string when = date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		Engine.Print("push: \"" + text + "\" at " + when + " (" + id + ")");
	}
}
