/*
 * Tracks the current mission, a target count taken from fixed tables, and reports whether a run's
 * score meets it. Awake keeps a single instance, reads the last cleared mission number from
 * UserData, and picks the next one. upMissionNo records a cleared mission back into UserData,
 * missionIncentive returns its reward, and viewMissionText writes one of several texts into a
 * named UILabel. The three tables are parallel with 28 entries each, all indexed by missionNo.
 */
using UnityEngine;

public class Mission : ResourceSingletonBehavior<Mission>
{
	// Values of getViewText's type argument.
	public enum MISSION_CONF_DATA
	{
		REWORD = 1,
		ADDITIONAL_MISSION_NO = 4,
	}

	private int missionNo = 0;
	private int clearMissionNo = 0;
	void Awake()
	{
		// A duplicate destroys itself and returns before reading UserData, so only the first
		// instance holds mission state.
		if ( this != ResourceSingletonBehavior<Mission>.Instance ){
			Object.Destroy( gameObject );
			return;
		}
		
		clearMissionNo = ResourceSingletonBehavior<UserData>.Instance.Common.clearMissionNo;
		int maxNo = getMissionMaxNo();
		// maxNo is 27, so a cleared number of 27 wraps to mission 0, while a cleared number of 5
		// gives mission 6.
		if ( clearMissionNo == maxNo ){
			missionNo = 0;
		} else {
			missionNo = clearMissionNo + 1;
		}
	}
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Stores the current number as cleared but leaves missionNo unchanged here, so the next
	/// mission is picked when Awake next runs.
	/// </summary>
	public void upMissionNo( int score ) {
		bool clear = isMissionClear( score );
		if ( clear ){
			ResourceSingletonBehavior<UserData>.Instance.Common.clearMissionNo = missionNo;
		}
	}

	/// <summary>
	/// Reward only when the threshold is met; for example mission 3 needs 100 and pays 100.
	/// </summary>
	public int missionIncentive( int score ) {
		int incentive = 0;
		bool clear = isMissionClear( score );
		if ( clear ){
			incentive = getMissionIncentive( missionNo );
		}
		return incentive;
	}

	/// <summary>
	/// Does nothing when no object has that name; type picks the text as listed in getViewText.
	/// </summary>
	public void viewMissionText( string textObjName, int type = 0, bool result = false ) {
		GameObject obj = GameObject.Find( textObjName );
		if ( obj != null ){
			UILabel label = obj.GetComponent( "UILabel" ) as UILabel;
			label.text = getViewText( type, result );
		}
	}
	
	private int getMissionMaxNo() {
		return missionClearStatusList().Length - 1;
	}

	/// <summary>
	/// Type 0 gives the mission text, while types 1 and 3 give the reward, or 0 when result is
	/// false. Type 2 gives "× " plus the threshold. Type 4 gives the threshold minus viewAppleCnt,
	/// so 100 minus 40 is 60, and the value goes negative once passed. Any other type returns null.
	/// </summary>
	private string getViewText( int type, bool result ){
		string text = null;
		switch ( type ){
		case 0:
			text = getMissionStr( missionNo );
			break;
			
		case 1:
			int inc;
			if ( result ){
				inc = getMissionIncentive( missionNo );
			} else {
				inc = 0;
			}
			text = inc.ToString();
			break;

		case 2:
			int clearStatus = getMissionClearStatus( missionNo );
			text = "× " + clearStatus;
			break;
		
		case 3:
			if ( result ){
				inc = getMissionIncentive( missionNo );
			} else {
				inc = 0;
			}
			text = inc.ToString();
			break;

		case 4:
			int dif = getMissionClearStatus( missionNo ) - GameScore.instance.viewAppleCnt;
			text = dif.ToString();
			break;

		default:
			break;
		}
		
		return text;
	}

	/// <summary>
	/// Inclusive: a score of 100 clears mission 3, whose threshold is 100.
	/// </summary>
	public bool isMissionClear( int score ){
		return ( getMissionClearStatus( missionNo ) <= score );
	}

	/// <summary>
	/// Any key other than "id" or "incentive" returns 0.
	/// </summary>
	public int getMissionInfo( string type ){
		if ( type == "id" ){
			return missionNo;
		} else if ( type == "incentive" ) {
			return getMissionIncentive( missionNo );
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Each of these lookups builds its whole array again on every call.
	/// </summary>
	private static string getMissionStr( int no ){
		return missionList()[no];
	}
	
	private static int getMissionClearStatus( int no ){
		return missionClearStatusList()[no];
	}

	private static int getMissionIncentive( int no ){
		return missionIncentiveList()[no];
	}

	// ミッションリスト
	private static string[] missionList(){
		// Each entry embeds the threshold from the same index, so the two tables stay in step by
		// construction.
		string[] missionList =
		{
			"[ff7d7d] " + getMissionClearStatus( 0 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 1 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 2 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 3 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 4 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 5 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 6 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 7 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 8 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 9 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 10 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 11 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 12 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 13 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 14 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 15 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 16 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 17 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 18 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 19 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 20 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 21 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 22 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 23 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 24 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 25 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 26 ) + "個[-]",
			"[ff7d7d] " + getMissionClearStatus( 27 ) + "個[-]"
		};
		return( missionList );
	}
	
	/// <summary>
	/// Thresholds rise steadily from 30 to 400, and the array length sets getMissionMaxNo.
	/// </summary>
	private static int[] missionClearStatusList(){
		int[] missionClear =
		{
			30,
			50,
			70,
			100,
			120,
			130,
			140,
			150,
			160,
			170,
			180,
			190,
			200,
			210,
			220,
			230,
			240,
			250,
			260,
			270,
			280,
			290,
			300,
			320,
			340,
			360,
			380,
			400
		};
		return( missionClear );
	}
	
	/// <summary>
	/// Rewards are indexed like the thresholds, with larger payouts at indexes 3, 7, 12, 17, 22 and
	/// 27.
	/// </summary>
	private static int[] missionIncentiveList(){
		int[] missionIncentive =
		{
			10,
			10,
			10,
			100,
			20,
			20,
			20,
			150,
			30,
			30,
			30,
			30,
			200,
			50,
			50,
			50,
			60,
			250,
			60,
			60,
			70,
			70,
			300,
			100,
			100,
			100,
			100,
			400
		};
		return( missionIncentive );
	}
}
