/*
 * Builds BlockData objects by type through a table of per-type factory objects. Initialization
 * fills the static dictionary once, and each factory's constructor loads its prefabs, sprites and
 * sound names from Resources then. Those assets are therefore loaded once and shared by every
 * block of that kind. createBlock initializes on demand, returns null for types at or above MAX or
 * missing from the table, and otherwise lets the matching factory instantiate a prefab and copy
 * the shared assets into a new BlockData or subclass. NONE yields a data object with no GameObject
 * at all.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockFactory
{
	/// <summary>
	/// Loads the assets shared by all kinds, namely the fever sprite, apple item, fever break
	/// effect and default sound; subclasses add prefab and prefabItemBreak, and the base create
	/// returns null.
	/// </summary>
	class Factory
	{
		protected GameObject	prefab;
		protected Sprite		feverSprite;
		protected GameObject	prefabItemApple;
		protected GameObject	prefabItemBreak;
		protected GameObject	prefabItemBreakFever;
		protected string		breakSoundName;
		protected string		breakSoundFeverName;

		public Factory() {
			feverSprite			= Resources.Load<Sprite>( "sprite/block/block_fever" );
			prefabItemApple		= Resources.Load( "prefab/game/item/ItemApple" )	   	as GameObject;
			prefabItemBreakFever	= Resources.Load( "prefab/game/item/ItemBreakFever" )	as GameObject;
			// Both names match here; BombBlockFactory overrides only the usual break sound, so
			// fever breaks keep this one.
			breakSoundName		= "SE_003";
			breakSoundFeverName	= "SE_003";
		}

		public virtual BlockData create()
		{
			return null;
		}
	}

	class NoneBlockFactory : Factory
	{
		public NoneBlockFactory() : base()
		{}

		/// <summary>
		/// No GameObject is made, so position helpers return zero and feverModeChange does nothing
		/// for this block.
		/// </summary>
		public override BlockData create()
		{
			BlockData data = new BlockData();
			data.obj			= null;
			data.type			= BlockData.TYPE.NONE;
			data.life			= 0;
			return data;
		}
	}

	class NormalBlockFactory : Factory
	{
		public NormalBlockFactory() : base()
		{
			prefab				= Resources.Load( "prefab/game/block/Block001" ) as GameObject;
			prefabItemBreak		= Resources.Load( "prefab/game/item/itemBreak" ) as GameObject;
		}
		
		public override BlockData create()
		{
			BlockData data					= new BlockData();
			// Each call instantiates a fresh copy, and mainSprite is read from that copy's
			// SpriteRenderer, so the prefab must carry one.
			data.obj						= Object.Instantiate( prefab );
			data.type						= BlockData.TYPE.NORMAL;
			data.life						= 1;
			data.prefabItemApple			= prefabItemApple;
			data.prefabItemBreak			= prefabItemBreak;
			data.prefabItemBreakFever		= prefabItemBreakFever;
			data.breakSoundName				= breakSoundName;
			data.breakSoundFeverName		= breakSoundFeverName;
			data.mainSprite					= data.obj.GetComponent<SpriteRenderer>().sprite;
			data.feverSprite				= feverSprite;
			return data;
		}
	}

	class HardBlockFactory : Factory
	{
		private Sprite crackSprite;

		public HardBlockFactory() : base()
		{
			prefab				= Resources.Load( "prefab/game/block/Block002" )	   	as GameObject;
			prefabItemBreak		= Resources.Load( "prefab/game/item/itemBreak" )	   	as GameObject;
			crackSprite			= Resources.Load<Sprite>( "sprite/block/block_002c" );
		}

		public override BlockData create()
		{
			HardBlockData data				= new HardBlockData();
			data.obj						= Object.Instantiate( prefab );
			data.type						= BlockData.TYPE.HARD;
			// Starting life is 2; HardBlockData shows the crack sprite once life drops below 2 and
			// breaks at 0.
			data.life						= 2;
			data.prefabItemApple			= prefabItemApple;
			data.prefabItemBreak			= prefabItemBreak;
			data.prefabItemBreakFever		= prefabItemBreakFever;
			data.breakSoundName				= breakSoundName;
			data.breakSoundFeverName		= breakSoundFeverName;
			data.mainSprite					= data.obj.GetComponent<SpriteRenderer>().sprite;
			data.feverSprite				= feverSprite;
			// Assigned as a field because HardBlockData declares crackSprite as a public field.
			data.crackSprite				= crackSprite;
			return data;
		}
	}

	class AppleBlockFactory : Factory
	{
		public AppleBlockFactory() : base()
		{
			prefab				= Resources.Load( "prefab/game/block/Block003" )		as GameObject;
			prefabItemBreak		= Resources.Load( "prefab/game/item/itemBreak" )   		as GameObject;
		}
		
		public override BlockData create()
		{
			AppleBlockData data				= new AppleBlockData();
			data.obj						= Object.Instantiate( prefab );
			data.type						= BlockData.TYPE.APPLE;
			data.life						= 1;
			data.prefabItemApple			= prefabItemApple;
			data.prefabItemBreak			= prefabItemBreak;
			data.prefabItemBreakFever		= prefabItemBreakFever;
			data.breakSoundName				= breakSoundName;
			data.breakSoundFeverName		= breakSoundFeverName;
			data.mainSprite					= data.obj.GetComponent<SpriteRenderer>().sprite;
			data.feverSprite				= feverSprite;
			return data;
		}
	}

	class GoldenAppleBlockFactory : Factory
	{
		private GameObject prefabExtension;
		
		public GoldenAppleBlockFactory() : base()
		{
			prefab				= Resources.Load( "prefab/game/block/Block004" )			as GameObject;
			prefabItemBreak		= Resources.Load( "prefab/game/item/itemBreak" )	   		as GameObject;
			// Loaded once here and handed to each new block through loadExtension in create.
			prefabExtension		= Resources.Load( "prefab/game/item/ItemGoldenApple" )		as GameObject;
		}
		
		public override BlockData create()
		{
			GoldenAppleBlockData data		= new GoldenAppleBlockData();
			data.obj						= Object.Instantiate( prefab );
			data.type						= BlockData.TYPE.GOLDEN_APPLE;
			data.life						= 1;
			data.prefabItemApple			= prefabItemApple;
			data.prefabItemBreak			= prefabItemBreak;
			data.prefabItemBreakFever		= prefabItemBreakFever;
			data.breakSoundName				= breakSoundName;
			data.breakSoundFeverName		= breakSoundFeverName;
			data.mainSprite					= data.obj.GetComponent<SpriteRenderer>().sprite;
			data.feverSprite				= feverSprite;
			// Must run after obj is set, since the golden apple is spawned from obj's position
			// when the block breaks.
			data.loadExtension( prefabExtension );
			return data;
		}
	}

	class BombBlockFactory : Factory
	{
		public BombBlockFactory() : base()
		{
			prefab				= Resources.Load( "prefab/game/block/Block005" )		as GameObject;
			// The explosion prefab replaces the usual break effect only; the fever path still uses
			// the shared fever effect.
			prefabItemBreak		= Resources.Load( "prefab/game/item/ItemExplosion" )   	as GameObject;
			breakSoundName		= "SE_008";
		}
		
		public override BlockData create()
		{
			BombBlockData data				= new BombBlockData();
			data.obj						= Object.Instantiate( prefab );
			data.type						= BlockData.TYPE.BOMB;
			data.life						= 1;
			data.prefabItemApple			= prefabItemApple;
			data.prefabItemBreak			= prefabItemBreak;
			data.prefabItemBreakFever		= prefabItemBreakFever;
			data.breakSoundName				= breakSoundName;
			data.breakSoundFeverName		= breakSoundFeverName;
			data.mainSprite					= data.obj.GetComponent<SpriteRenderer>().sprite;
			data.feverSprite				= feverSprite;
			return data;
		}
	}
	
	/// <summary>
	/// Static, so one table and one set of loaded assets serve every caller.
	/// </summary>
	static bool						init		= false;
	static Dictionary<BlockData.TYPE, Factory>	factoryDic	= null;

	public static void Initialization() 
	{
		// The guard keeps repeated calls from adding keys again, which Dictionary.Add would reject
		// with an exception.
		if ( !init ){
			factoryDic = new Dictionary<BlockData.TYPE, Factory>();
			factoryDic.Add( BlockData.TYPE.NONE  , new NoneBlockFactory() );
			factoryDic.Add( BlockData.TYPE.NORMAL, new NormalBlockFactory() );
			factoryDic.Add( BlockData.TYPE.HARD  , new HardBlockFactory() );
			factoryDic.Add( BlockData.TYPE.APPLE, new AppleBlockFactory() );
			factoryDic.Add( BlockData.TYPE.GOLDEN_APPLE, new GoldenAppleBlockFactory() );
			factoryDic.Add( BlockData.TYPE.BOMB, new BombBlockFactory() );
		}
		init = true;
	}

	public static BlockData createBlock( BlockData.TYPE in_type )
	{
		if ( init == false ){
			Initialization();
		}
		
		// ERROR (-1) passes this test but is not a key, so it returns null at the next check.
		if ( BlockData.TYPE.MAX <= in_type ){
			return null;
		}
		
		if ( factoryDic.ContainsKey( in_type ) == false ){
			return null;
		}
		
		// Each call builds a new block and a new GameObject; the caller owns it and frees it with
		// release.
		return factoryDic[ in_type ].create();
	}
}
