/// <summary>
/// Base for the fixed definition of one skill, with setters that only subclasses can use. The base
/// constructor sets the type to ERROR, and each subclass constructor then fills in its type,
/// resource name, display text and exp value. SkillDataManager registers one instance per subclass.
/// GetDataListFromExp matches exp against ranges that exclude the minimum and include the maximum,
/// so SkillDataHorizontal, with exp 0, is never picked by a range whose minimum is 0 or more. The
/// other exp values are 1, 22, 65, 194 and 389.
/// </summary>
public abstract class SkillData
{
	public SkillData()
	{
		skillType = SkillDataManager.TYPE.ERROR;
	}

	public SkillDataManager.TYPE	skillType { get; protected set; }
	public string					resourceName { get; protected set; }
	public string					name { get; protected set; }
	public string					comment { get; protected set; }
	public int						exp { get; protected set; }
	public string					note { get; protected set; }
}

public class SkillDataVertical : SkillData
{
	public SkillDataVertical()
	{
		skillType		= SkillDataManager.TYPE.VERTICAL;
		resourceName	= "SkillVertical";
		name			= "たてにたぷたぷ";
		comment			= "たて2列のブロックを一度に消せるよ";
		exp				= 1;
		note			= string.Empty;
	}
}

public class SkillDataHorizontal : SkillData
{
	public SkillDataHorizontal()
	{
		skillType		= SkillDataManager.TYPE.HORIZONTAL;
		resourceName	= "SkillHorizontal";
		name			= "よこにたぷたぷ";
		comment			= "よこ2列のブロックを一度に消せるよ";
		exp				= 0;
		note			= string.Empty;
	}
}

public class SkillDataAllBreak : SkillData
{
	public SkillDataAllBreak()
	{
		skillType		= SkillDataManager.TYPE.ALL_BREAK;
		resourceName	= "SkillAllBreak";
		name			= "ぜんぶたぷたぷ";
		comment			= "画面内の全ブロックを一度に消せるよ";
		exp				= 389;
		note			= string.Empty;
	}
}

public class SkillDataBombBlock : SkillData
{
	public SkillDataBombBlock()
	{
		skillType		= SkillDataManager.TYPE.BOMB_BLOCK;
		resourceName	= "SkillBombBlock";
		name			= "ほしがふえるよ";
		comment			= "クッキーとチョコをボムブロックに変えるよ";
		exp				= 22;
		note			= "※フィーバー中は使えないよ";
	}
}

public class SkillDataAppleBlock : SkillData
{
	public SkillDataAppleBlock()
	{
		skillType		= SkillDataManager.TYPE.APPLE_BLOCK;
		resourceName	= "SkillAppleBlock";
		name			= "りんごがふえるよ";
		comment			= "クッキーとチョコをリンゴブロックに変えるよ";
		exp				= 65;
		note			= "※フィーバー中は使えないよ";
	}
}

public class SkillDataTwinApple : SkillData
{
	public SkillDataTwinApple()
	{
		skillType		= SkillDataManager.TYPE.TWIN_APPLE;
		resourceName	= "SkillTwinApple";
		name			= "りんごがふたつ";
		comment			= "少しの時間リンゴブロックからリンゴが2つ出てくるよ";
		exp				= 194;
		note			= "※フィーバー中は効果がないよ";
	}
}
