/// <summary>
/// kpiHistoryPlay status for a quit from the menu; the other statuses are passed as 0, 2, 3 and 4.
/// </summary>
public static class PlayEnd {
	public const int BUTTON = 1;
}
