/// <summary>
/// Holds one shared instance, made when the class initializes, that copies scroll speed and fever
/// time from Parameter once and exposes them read-only.
/// </summary>
public sealed class GameParameter
{
	private GameParameter()
	{
		scrollSpeed = ResourceSingletonBehavior<Parameter>.Instance.scrollSpeed;
		feverTimeMax = ResourceSingletonBehavior<Parameter>.Instance.feverTime;
	}
	private static GameParameter _instance = new GameParameter();
	public static GameParameter instance
	{
		get
		{
			return _instance;
		}
	}

	public float scrollSpeed{ get; private set; }
	public float feverTimeMax{ get; private set; }
}
