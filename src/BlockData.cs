/*
 * Describes one stage block: its kind, hit points, sprites, break effects and sound names, plus
 * the GameObject that shows it. touchEvent picks a usual or a fever handler from the fever flag.
 * Once life is zero or below, the handler spawns a break effect through StageCtrl, may play a
 * sound, and sets the type to NONE. Subclasses add a cracked sprite or apple drops. Nothing here
 * decrements life, so callers must lower it before touchEvent. The position helpers and
 * feverModeChange act on obj and do nothing when it is null, and release destroys obj.
 */
using UnityEngine;

//------------------------------------------------------
// ブロックデータベース
//------------------------------------------------------
public class BlockData
{
	/// <summary>
	/// ERROR (-1) is the unset value left by the constructor, NONE (0) marks an empty cell, and MAX
	/// is the upper bound that BlockFactory.createBlock checks.
	/// </summary>
	public enum TYPE
	{
		ERROR = -1,
		NONE  =  0,
		NORMAL,
		HARD,
		APPLE,
		GOLDEN_APPLE,
		BOMB,
		
		MAX,
	}

	/// <summary>
	/// Every field starts empty and the type starts as ERROR; a factory fills them in after
	/// construction.
	/// </summary>
	public BlockData()
	{
		type					= TYPE.ERROR;
		life					= 0;
		fever					= false;
		mainSprite				= null;
		feverSprite				= null;
		obj						= null;
		prefabItemApple			= null;
		prefabItemBreak			= null;
		prefabItemBreakFever	= null;
		breakSoundName			= null;
		breakSoundFeverName		= null;
	}
	
	public GameObject	obj						{ get; set; }
	public TYPE			type					{ get; set; }
	public int			life					{ get; set; }
	/// <summary>
	/// Only feverModeChange writes this, so the flag stays in step with the sprite shown.
	/// </summary>
	public bool			fever					{ get; protected set; }
	public Sprite		mainSprite				{ get; set; }
	public Sprite		feverSprite				{ get; set; }
	public Object		prefabItemApple			{ get; set; }
	public Object		prefabItemBreak			{ get; set; }
	public Object		prefabItemBreakFever	{ get; set; }
	public string		breakSoundName			{ get; set; }
	public string		breakSoundFeverName		{ get; set; }

	/// <summary>
	/// Returns the position just assigned, or Vector3.zero when there is no object, which callers
	/// cannot tell apart from a block placed at the origin.
	/// </summary>
	public Vector3 setPos( Vector3 pos )
	{
		if ( obj != null ) {
			return obj.transform.position = pos;
		} else {
			return Vector3.zero;
		}
	}
	public Vector3 setPos( float x, float y, float z )
	{
		if ( obj != null ) {
			Vector3 result = new Vector3( x, y, z );
			obj.transform.position = result;
			return( result );
		} else {
			return Vector3.zero;
		}
	}
	public Vector3 getPos()
	{
		if ( obj != null ) {
			return obj.transform.position;
		} else {
			return Vector3.zero;
		}
	}
	/// <summary>
	/// Moves the object by an offset and returns the new position; for example (1,2,0) plus
	/// (0,-0.5,0) gives (1,1.5,0).
	/// </summary>
	public Vector3 addPos( Vector3 pos )
	{
		if ( obj != null ) {
			return obj.transform.position += pos;
		} else {
			return Vector3.zero;
		}
	}

	/// <summary>
	/// Only the usual handler is overridden by subclasses, so in fever every block kind breaks the
	/// same way.
	/// </summary>
	public void touchEvent( bool breakSound )
	{
		if ( fever ){
			touchEventFever( breakSound );
		} else {
			touchEventUsual( breakSound );
		}
	}
	
	protected virtual void touchEventUsual( bool breakSound )
	{
		// The test is <= 0, so a life pushed below zero still breaks the block.
		if ( life <= 0 ) {
			// 壊れる
			playBreakEffect( prefabItemBreak );
			if ( breakSound ){
				ResourceSingletonBehavior<PlaySound>.Instance.sePlay( breakSoundName );
			}
			// Only the type changes; the GameObject stays alive until release is called.
			type = TYPE.NONE;
		}
	}

	protected virtual void touchEventFever( bool breakSound )
	{
		if ( life <= 0 ) {
			// 壊れる
			playBreakEffect( prefabItemBreakFever );
			if ( breakSound ){
				ResourceSingletonBehavior<PlaySound>.Instance.sePlay( breakSoundFeverName );
			}
			// フィーバーなのでりんごを出す
			GameObject newObj = UnityEngine.Object.Instantiate( prefabItemApple, obj.transform.position, Quaternion.identity ) as GameObject;
			if ( newObj ){
				ItemAppleCtrl appleCtrl = newObj.GetComponent<ItemAppleCtrl>();
				SingletonBehaviour<GameMain>.Instance.stageCtrl.addItem( appleCtrl );
			}
			type = TYPE.NONE;
		}
	}
	
	/// <summary>
	/// Row index comes from StageCtrl; for example, with lineMax 10 and underLineNum 2, rows 0 to 7
	/// get the effect and rows 8 and 9 get none.
	/// </summary>
	protected void playBreakEffect( Object prefabEffect )
	{
		if ( prefabEffect ){
			StageCtrl			stageCtrl = SingletonBehaviour<GameMain>.Instance.stageCtrl;
			IntPosition2D	index   = stageCtrl.getIndex( obj.transform.position.x, obj.transform.position.y);
			if( index.y < stageCtrl.lineMax - stageCtrl.underLineNum ){  // 下段だったら何もしない
				GameObject effObj = Object.Instantiate( prefabEffect, obj.transform.position, Quaternion.identity ) as GameObject;
				if ( effObj ){
					ItemCtrl effCtrl = effObj.GetComponent<ItemCtrl>();
					SingletonBehaviour<GameMain>.Instance.stageCtrl.addItem( effCtrl );
				}
			}
		}
	}

	/// <summary>
	/// Needs a SpriteRenderer on obj; switching back restores mainSprite, which the factory
	/// captured from the new instance.
	/// </summary>
	public virtual void feverModeChange( bool enable )
	{
		if ( obj != null ) {
			SpriteRenderer spRenderer = obj.GetComponent<SpriteRenderer>();
			spRenderer.sprite = ( enable ) ? feverSprite : mainSprite;
			fever = enable;
		}
	}

	/// <summary>
	/// Hook for per-kind extra assets; the base class ignores the argument.
	/// </summary>
	public virtual void loadExtension( Object objExtension )
	{
	}
	
	public void release()
	{
		if ( obj != null ) {
			Object.Destroy( obj );
			obj = null;
		}
	}
}

//------------------------------------------------------
// ブロックデータベース（HARD）
//------------------------------------------------------
public class HardBlockData : BlockData
{
	/// <summary>
	/// Public field rather than a property, so the factory sets it directly.
	/// </summary>
	public Sprite crackSprite;
	
	public HardBlockData() : base()
	{}
	
	/// <summary>
	/// Outside fever, a block whose life is below 2 keeps the crack sprite, so leaving fever does
	/// not hide damage.
	/// </summary>
	public override void feverModeChange( bool enable )
	{
		if ( obj != null ) {
			SpriteRenderer spRenderer = obj.GetComponent<SpriteRenderer>();
			if ( life < 2 ){
				spRenderer.sprite = ( enable ) ? feverSprite : crackSprite;
			} else {
				spRenderer.sprite = ( enable ) ? feverSprite : mainSprite;
			}
			fever = enable;
		}
	}
	
	/// <summary>
	/// The base runs first, so at life 0 the type is already NONE and the crack is still drawn on
	/// the remaining object.
	/// </summary>
	protected override void touchEventUsual( bool breakSound )
	{
		base.touchEventUsual( breakSound );
		if ( life < 2 ) {
			SpriteRenderer spRenderer = obj.GetComponent<SpriteRenderer>();
			spRenderer.sprite = crackSprite;

			// ちょっと前に挿し込みたい
			Vector3 pos = obj.transform.position;
			// Each call while life is below 2 adds another 0.0001 to z.
			pos.z += 0.0001f;
			obj.transform.position = pos;
		}
	}
}

public class AppleBlockData : BlockData
{
	public AppleBlockData() : base()
	{}
	
	/// <summary>
	/// The base handler plays the effect and clears the type, and this override then spawns the
	/// apples at the same position.
	/// </summary>
	protected override void touchEventUsual( bool breakSound )
	{
		base.touchEventUsual( breakSound );
		if ( life <= 0 ) {
			// リンゴを出す
			int appleCnt = 1;
			SkillCtrl skillCtrl = SingletonBehaviour<GameMain>.Instance.playerUnit.skillCtrl;
			// The Unity object bool test also covers a destroyed SkillCtrl; the doubled drop needs
			// the skill object active and set to TWIN_APPLE.
			if ( skillCtrl && skillCtrl.gameObject.activeSelf && skillCtrl.type == SkillDataManager.TYPE.TWIN_APPLE ){
				appleCnt = 2;
			}
			for ( int i=0; i<appleCnt; ++i ){
				GameObject newObj = UnityEngine.Object.Instantiate( prefabItemApple, obj.transform.position, Quaternion.identity ) as GameObject;
				if ( newObj ){
					SingletonBehaviour<GameMain>.Instance.stageCtrl.addItem( newObj.GetComponent<ItemAppleCtrl>() );
				}
			}
		}
	}
}

public class GoldenAppleBlockData : BlockData
{
	private Object prefabExtension;
	
	public GoldenAppleBlockData() : base()
	{}
	
	/// <summary>
	/// Drops the golden apple item held in prefabExtension, which must have been set through
	/// loadExtension before the block breaks.
	/// </summary>
	protected override void touchEventUsual( bool breakSound )
	{
		base.touchEventUsual( breakSound );
		if ( life <= 0 ) {
			GameObject newObj = UnityEngine.Object.Instantiate( prefabExtension, obj.transform.position, Quaternion.identity ) as GameObject;
			if ( newObj ){
				SingletonBehaviour<GameMain>.Instance.stageCtrl.addItem( newObj.GetComponent<ItemGoldenAppleCtrl>() );
			}
		}
	}

	/// <summary>
	/// Stored privately, so the factory passes the prefab through this virtual rather than a
	/// property.
	/// </summary>
	public override void loadExtension( Object objExtension )
	{
		prefabExtension = objExtension;
	}
}

public class BombBlockData : BlockData
{
	public BombBlockData() : base()
	{}
}
