/// <summary>
/// Keeps the run's counters in one shared instance. appleAdd raises apple and feverCnt together.
/// hamuketuAdd clamps at hamuketuMax, so 5 plus 3 gives 6. reset zeroes the counters, including the
/// view counts, but leaves the three fever totals as they are.
/// </summary>
public sealed class GameScore
{
	public const int hamuketuMax = 6;

	private GameScore()
	{
		reset();
	}
	private static GameScore _instance = new GameScore();
	public static GameScore instance
	{
		get
		{
			return _instance;
		}
	}

	public int score     		{ get; set; }
	public int apple			{ get; set; }
	public int goldenApple		{ get; set; }
	public int viewAppleCnt;
	public int viewGoldenAppleCnt;
	public int hamuketu			{ get; set; }
	public int feverCnt			{ get; set; }
	public float distance  		{ get; set; }

	public int feverApple       { get; set; }
	public int feverGoldenApple	{ get; set; }
	public int feverScore		{ get; set; }

	public void reset()
	{
		score        = 0;
		apple        = 0;
		goldenApple = 0;
		hamuketu		= 0;
		feverCnt		= 0;
		distance     = 0;
		viewAppleCnt = 0;
		viewGoldenAppleCnt = 0;
	}

	public void appleAdd( int addNum )
	{
		apple += addNum;
		feverCnt += addNum;
	}
	
	public void hamuketuAdd( int addNum )
	{
		hamuketu += addNum;
		if ( hamuketuMax < hamuketu ){
			hamuketu = hamuketuMax;
		}
	}
}
