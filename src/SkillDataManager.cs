/*
 * Keeps one registry, created on first access, that holds all six skill definitions by TYPE and
 * finds them by type or by exp range.
 */
using System.Collections.Generic;

public class SkillDataManager
{
	private Dictionary<TYPE, SkillData> dataList;
	private SkillDataManager()
	{
		dataList = new Dictionary<TYPE, SkillData>();
		dataList.Add( TYPE.HORIZONTAL	,	new SkillDataHorizontal() );
		dataList.Add( TYPE.VERTICAL		,	new SkillDataVertical() );
		dataList.Add( TYPE.ALL_BREAK	,	new SkillDataAllBreak() );
		dataList.Add( TYPE.BOMB_BLOCK	,	new SkillDataBombBlock() );
		dataList.Add( TYPE.APPLE_BLOCK	,	new SkillDataAppleBlock() );
		dataList.Add( TYPE.TWIN_APPLE	,	new SkillDataTwinApple() );
	}

	/// <summary>
	/// ERROR (0) is never registered, so GetData returns null for it; DEFAULT has the same value as
	/// HORIZONTAL.
	/// </summary>
	public enum TYPE
	{
		ERROR = 0,
		
		HORIZONTAL,
		VERTICAL,
		ALL_BREAK,
		BOMB_BLOCK,
		APPLE_BLOCK,
		TWIN_APPLE,

		DEFAULT = HORIZONTAL,
	}

	private static SkillDataManager instance = null;
	public static SkillDataManager Instance
	{
		get
		{
			if( instance == null ) {
				instance = new SkillDataManager();
			}
			return instance;
		}
	}

	public SkillData GetData( TYPE skillID )
	{
		if ( dataList.ContainsKey( skillID ) ){
			return dataList[ skillID ];
		} else {
			return null;
		}
	}

	/// <summary>
	/// The minimum is excluded and the maximum included, so (1, 65] yields BOMB_BLOCK (22) and
	/// APPLE_BLOCK (65). When nothing matches the result is null, not an empty list.
	/// </summary>
	public List<SkillData> GetDataListFromExp( int min, int max )
	{
		List<SkillData> returnList = null;
		foreach ( var data in dataList ){
			if ( data.Value.exp > min && data.Value.exp <= max ){
				if ( returnList == null ){
					returnList = new List<SkillData>();
				}
				returnList.Add( data.Value );
			}
		}
		return returnList;
	}

	public int GetDataCount()
	{
		return dataList.Count;
	}
}
