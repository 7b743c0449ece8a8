/*
 * Schedules a local notification with the given text at date plus addSeconds, through the
 * FelloPush component on this object.
 */
using UnityEngine;
using System;


public class FelloManager : ResourceSingletonBehavior<FelloManager>
{
	void Start ()
	{
	}

	void Update ()
	{
	}

	public void push (DateTime date, int addSeconds, string text)
	{
		FelloPush fp = (FelloPush)GetComponent ("FelloPush");
		DateTime pushDate = date.AddSeconds (addSeconds);
		fp.ScheduleLocalNotification (text, pushDate, "apple_max");
		
	}
}
