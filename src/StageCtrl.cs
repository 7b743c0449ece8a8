/*
 * Keeps the stage as a list of block rows with row 0 at the top, and maps world positions to grid
 * cells for running, landing and breaking. Start fills the first rows from Parameter.mapdata and
 * the rest from the weighted random table, with the columns centered on screen. A refresh appends
 * rows below; Update then scrolls all rows and items up by underLineNum rows, re-checks apples and
 * drops the rows that left the top. The row count stays at lineMax only when as many rows were
 * appended as are removed. Fever mode swaps the background and block looks and makes each hit
 * break a block at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageCtrl : MonoBehaviour {

	private float moveSum;
	private List < LINEDATA > mapList;
	private List < GameObject > bgList;
	private Dictionary< ItemData.TYPE, List< ItemCtrl > > itemDictionary;
	private List < int > randTbl;
	public int blockMax { get; private set; }
	public int lineMax { get; private set; }
	public CTRLMODE ctrlMode { get; private set; }
	public float diffX { get; set; }
	public float blockRadius { get; private set; }
	public Vector3 spriteSize { get; private set; }

	/// <summary>
	/// Returns the x center of the column under in_x on a grid aligned to x = 0, truncating toward
	/// zero. With 80 px cells, x = 100 gives 120 and x = -100 gives -120; y and z stay zero.
	/// </summary>
	public Vector3 playerStunPosition(float in_x) {
		Vector3 result = Vector3.zero;
		if (in_x<0) {
			int blockX = (int)(in_x / spriteSize.x);
			result.x = blockX * spriteSize.x - spriteSize.x/2;
		}
		if (in_x>=0) {
			int blockX = (int)(in_x / spriteSize.x);
			result.x = blockX * spriteSize.x + spriteSize.x/2;
		}
		return result;
	}

	// 画面の表示している行数（固定値）
	private static int _dispLineNum = 12;
	/// <summary>
	/// Backed by a static field, so any change is shared by all instances; the 12 visible rows also
	/// set the cell size in Awake.
	/// </summary>
	public int dispLineNum {
		get {
			return _dispLineNum;
		}
		private set {
			_dispLineNum = value;
		}
	}

	private static int _underLineNum = 5;
	/// <summary>
	/// The number of rows scrolled away per refresh, which is also the extra rows kept below the
	/// screen; lineMax is 12 + 5 = 17.
	/// </summary>
	public int underLineNum {
		get {
			return _underLineNum;
		}
		private set {
			_underLineNum = value;
		}
	}

	private static int _refreshLine = 7;
	public int refreshLine {
		get {
			return _refreshLine;
		}
		private set {
			_refreshLine = value;
		}
	}

	/// <summary>
	/// Start fills randTbl only while it is null, so a table set here before Start replaces the
	/// default. Entries are equally likely, so a type that repeats is weighted by its count.
	/// </summary>
	public void changeRandTbl( int[] boostRandTbl ) {
		randTbl = new List< int >();
		foreach (int value in boostRandTbl)
		{
			randTbl.Add( value );
		}
	}

	public bool feverMode { get; set; }

	public void end() {
		ctrlMode = CTRLMODE.END;
	}

	public void startStageRefresh( int createLineNum ) {
		ctrlMode = CTRLMODE.SCROLL;
		moveSum = 0.0f;
		// Numbering continues from lineMax, so each new row sits one row height below the previous
		// last row.
		for (int i=0;i<createLineNum;i++) {
			// １行作成
			LINEDATA line = createLine( ( i + lineMax ) );
			mapList.Add( line );
		}
	}

	public IntPosition2D getIndex( float in_x, float in_y ) {
		IntPosition2D result;
		result.x = -1;
		result.y = -1;
		float underLinesHeight = (underLineNum) * spriteSize.y;
		float halfScreenHeight = 480f;
		// Maps x in −(270 − diffX)..(270 − diffX) to columns 0..blockMax−1; left of the edge gives
		// −1 or less.
		result.x = (int)Mathf.Floor( blockMax * ( ( in_x + ( ( MainCamera.width - diffX * 2.0f ) / 2.0f ) ) / ( MainCamera.width - diffX * 2.0f ) ) );
		// Rows are counted up from the bottom of the area that holds all lineMax rows, then
		// flipped so row 0 is the top row, as in mapList. The (int) cast truncates toward zero,
		// whereas x uses Floor.
		result.y = (int)( lineMax * ( ( in_y + ( halfScreenHeight + underLinesHeight ) ) / ( MainCamera.height + underLinesHeight ) ) );
		result.y = lineMax - 1 - result.y;
		return result;
	}

	public BlockData.TYPE getBlockType( float in_x, float in_y ) {
		IntPosition2D index = getIndex( in_x, in_y );
		return getBlockType( index.x, index.y );
	}

	public BlockData.TYPE getBlockType( int in_x, int in_y ) {
		// 範囲外
		BlockData.TYPE result = BlockData.TYPE.ERROR;
		// A cell outside the grid or a null cell gives ERROR, which callers testing only for NONE
		// treat as solid.
		if (0<=in_x&&in_x<blockMax&&0<=in_y&&in_y<lineMax&&mapList[in_y].block[in_x]!=null) {
			result = mapList[in_y].block[in_x].type;
		}
		return result;
	}

	public BLOCKSTATE getBlockState( float in_x, float in_y ) {
		BLOCKSTATE result;
		result.index_x = -1;
		result.index_y = -1;
		result.type = BlockData.TYPE.ERROR;
		IntPosition2D index = getIndex( in_x, in_y );
		result.index_x = index.x;
		result.index_y = index.y;
		// 範囲外
		if (0<=result.index_x&&result.index_x<blockMax&&0<=result.index_y&&result.index_y<lineMax&&mapList[result.index_y].block[result.index_x]!=null) {
			result.type = mapList[result.index_y].block[result.index_x].type;
		}
		return result;
	}

	public Vector3 getBlockCenter( float in_x, float in_y ) {
		IntPosition2D index = getIndex( in_x, in_y );
		return getBlockPosition( index.x, index.y );
	}

	public Vector3 getBlockPosition( int in_x, int in_y ) {
		// 範囲外
		if (in_x<0||in_y<0||blockMax<=in_x||lineMax<=in_y) {
			return Vector3.zero;
		}
		if (mapList[in_y].block[in_x].type==BlockData.TYPE.NONE) {
			return Vector3.zero;
		}
		return mapList[in_y].block[in_x].getPos();
	}

	public bool setBlockBreak( int x, int y, bool instantDeath = false, bool breakSound = true ) {
		// 範囲外
		if (x<0||y<0||blockMax<=x||lineMax<=y) {
			return false;
		}
		if (mapList[y].block[x].type==BlockData.TYPE.NONE) {
			return false;
		}
		// Fever or instantDeath drains life at once; otherwise life drops by one and stops at
		// zero. touchEvent runs in every case that reaches here.
		if ( feverMode || instantDeath ) {
			mapList[y].block[x].life = 0;
		}
		else if ( 0 < mapList[y].block[x].life ) {
			mapList[y].block[x].life--;
		}
		mapList[y].block[x].touchEvent( breakSound );
		return true;
	}

	//  アイテムリストの追加
	public void addItem(ItemCtrl itemCtrl)
	{
		//  キー存在チェック
		if (!itemDictionary.ContainsKey(itemCtrl.type))
		{
			//  新規追加
			itemDictionary[itemCtrl.type] = new List<ItemCtrl>();
		}
		itemDictionary[itemCtrl.type].Add(itemCtrl);
	}

	//  アイテムとの当たり判定
	public void itemHit(Vector2 pos, float radius) {
		
		//  存在する全てのアイテムドロップを舐める
		foreach(KeyValuePair<ItemData.TYPE, List<ItemCtrl>> pair in itemDictionary)
		{
			//  一時変数に格納
			List<ItemCtrl> itemList = pair.Value;
			// Destroyed items, equal to null under Unity's comparison, are removed just below
			// before any hitCheck call.
			ItemData.TYPE type = pair.Key;
			
			//  null除去
			itemList.RemoveAll(obj => obj == null);
			
			switch (type)
			{
			case ItemData.TYPE.APPLE:
			case ItemData.TYPE.GOLDEN_APPLE:
				// Walking backwards lets collected items be removed without skipping the next one.
				for (int index = itemList.Count - 1; 0 <= index; index--)
				{
					//  リンゴならば
					ItemCtrl item = itemList[index];
					//  プレイヤーと判定
					if (item.hitCheck(pos, radius))
					{
						//  リンゴ取る
						itemList.Remove(item);
						// The item only gets flags here and leaves the tracking list, so it cannot
						// be collected twice.
						ResourceSingletonBehavior <PlaySound>.Instance.sePlay( "SE_001" );
						switch (item.type)
						{
						case ItemData.TYPE.APPLE:
							item.ifTouched = true;
							if (feverMode)
							{
								item.ifFevered = true;
							}
							break;
						case ItemData.TYPE.GOLDEN_APPLE:
							item.ifTouched = true;
							if (feverMode)
							{
								item.ifFevered = true;
							}
							break;
						}
					}
				}
				break;
			}
		}
	}

	//  drop消えるやつ
	public void clearItem () {
		
		//  存在する全てのアイテムドロップを舐める
		foreach(KeyValuePair<ItemData.TYPE, List<ItemCtrl>> pair in itemDictionary)
		{
			//  一時変数に格納
			List<ItemCtrl> itemList = pair.Value;
			ItemData.TYPE type = pair.Key;
			
			switch (type)
			{
			case ItemData.TYPE.APPLE:
			case ItemData.TYPE.GOLDEN_APPLE:
				
				// Every apple is flagged and removed, leaving each list empty.
				for (int index = itemList.Count - 1; 0 <= index; index--)
				{
					//  リンゴならば
					ItemCtrl item = itemList[index];
					//  and remove
					itemList.Remove(item);
					//  fever clear flag
					item.ifFeverClear = true;
				}
				break;
			}
		}
	}

	public void feverModeChange( bool enable ) {
		feverMode = enable;
		// bgList[0] is the normal background and bgList[1] the fever one, as set up in Awake.
		bgList[0].SetActive( !enable );
		bgList[1].SetActive( enable );
		mapList.ForEach( line =>
		{
			line.block.ForEach( block =>
			{
				block.feverModeChange( enable );
			} );
		} );
	}
	
	public LINEDATA getLineData ( int index ) {
		if (index < 0 || mapList.Count <= index) { return null; }
		return mapList[index];
	}

	LINEDATA createLine( int index, int[,] data = null, int dataIndex = -1 ) {
		LINEDATA line = new LINEDATA();
		line.blockNum = blockMax;
		// Row i has its top edge at 480 - i × cell height, so rows descend from the top of the
		// screen.
		line.y = -index * spriteSize.y + 480f;
		for (int indexX=0;indexX<line.blockNum;indexX++) {
			BlockData.TYPE blockType = BlockData.TYPE.ERROR;
			if ( data != null && 0 <= dataIndex ) {
				blockType = (BlockData.TYPE)data[ dataIndex, indexX ];
			}
			else {
				// The int overload of Random.Range excludes the upper bound, so any table index
				// can come up.
				int randIndex = Random.Range( 0, randTbl.Count );
				blockType = (BlockData.TYPE)randTbl[randIndex];
			}
			BlockData block = createBlock( blockType, indexX, line.y );
			line.block.Add(block);
		}
		return line;
	}

	public void changeBlock( BlockData block, BlockData.TYPE type ) {
		Vector3 blockPos = block.getPos();
		IntPosition2D index = getIndex( blockPos.x, blockPos.y );
		LINEDATA lineData = getLineData( index.y );
		BlockData newBlock = createBlock( type, index.x, lineData.y );
		// If the factory yields no block for the type, the old block stays.
		if ( newBlock != null ) {
			BlockData oldBlock = lineData.block[index.x];
			lineData.block[index.x] = newBlock;
			Destroy( oldBlock.obj );
			oldBlock.obj = null;
		}
	}

	private BlockData createBlock( BlockData.TYPE type, int indexX, float lineY ) {
		BlockData block = BlockFactory.createBlock( type );
		if ( block != null ) {
			// x is the column center shifted by diffX, y is the row center, and z grows with the
			// block type so sprites layer by type.
			block.setPos( -270 + indexX * spriteSize.x + spriteSize.x * 0.5f + diffX, lineY - spriteSize.y * 0.5f, (int)(block.type) * 0.001f );
			if ( feverMode ) {
				block.feverModeChange( feverMode );
			}
		}
		return block;
	}


	void Awake () {
		// ブロックの種類を初期化
		BlockFactory.Initialization();
		// リスト生成
		mapList = new List< LINEDATA >();
		
		//  Dictionary生成
		itemDictionary = new Dictionary<ItemData.TYPE, List<ItemCtrl>>();

		// ステージなどのサイズ決め
		float basisSize = MainCamera.height / dispLineNum ;
		// Cells are square, sized so that dispLineNum rows fill the camera height.
		spriteSize = new Vector3( basisSize, basisSize, 0.0f );
		blockRadius = spriteSize.x * 0.5f;
		// 移動量リセット
		moveSum = 0;
		// ゲームスタート
		ctrlMode = CTRLMODE.NORMAL;
		feverMode = false;
		// ＢＧアクティブ
		bgList = new List< GameObject >();
		bgList.Add( GameObject.Find( "BG_01" ) );
		bgList.Add( GameObject.Find( "BG_02" ) );
		bgList[1].SetActive( false );
	}

	// Use this for initialization
	void Start () {
		float width = MainCamera.width;

		// パラメータパック
		int[,] mapdata = ResourceSingletonBehavior <Parameter>.Instance.mapdata;
		int mapdataYLen = mapdata.GetLength(0);
		int mapdataXLen = mapdata.GetLength(1);

		if(randTbl == null)
		{
			randTbl = new List< int >();
			foreach (int value in ResourceSingletonBehavior <Parameter>.Instance.randTbl)
			{
				randTbl.Add( value );
			}	
		}

		// 表示するマップブロック数の初期化
		lineMax = dispLineNum + underLineNum;

		// 幅方向ブロック最大数
		blockMax = Mathf.Min( mapdataXLen, (int)Mathf.Floor( width / spriteSize.x ) );
		// Splits the unused width evenly on both sides; e.g. width 540 with 80 px cells fits 6
		// columns and leaves 30 on each side.
		diffX = ( width - blockMax * spriteSize.x ) * 0.5f;

		for (int i=0;i<mapdataYLen;i++) {

			// ラインが表示行数を超えたら処理終了
			if (lineMax<=i) {
				break;
			}

			// １行作成
			LINEDATA line = createLine( i, mapdata, i );
			mapList.Add( line );

		}
		// 足りない行はランダムに生成
		if (lineMax>mapdataYLen) {
			for (int i=mapdataYLen;i<lineMax;i++) {
				// １行作成
				LINEDATA line = createLine( i );
				mapList.Add( line );
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

		// After end, every item is paused again on each frame.
		if ( ctrlMode == CTRLMODE.END ) {
			foreach(KeyValuePair<ItemData.TYPE, List<ItemCtrl>> pair in itemDictionary)
			{
				pair.Value.ForEach( item => {
					item.pause = true;
				} );
			}
		}

		// スクロールモード
		if ( ctrlMode == CTRLMODE.SCROLL ) {
			//スクロールパラメータ
			float scrollSpeed = GameParameter.instance.scrollSpeed / 60.0f * Time.deltaTime / 0.016666668f;
			int scrollLineNum = underLineNum;

			// This is the same clamp as PlayerUnit.UnitScroll, so the blocks and the player stop
			// after exactly underLineNum rows.
			if ( spriteSize.y * scrollLineNum <= moveSum + scrollSpeed ) {
				scrollSpeed = spriteSize.y * scrollLineNum - moveSum;
				ctrlMode = CTRLMODE.NORMAL;
			}
			Vector3 scrollStep = new Vector3( 0.0f, scrollSpeed, 0.0f );
			moveSum += scrollSpeed;
			mapList.ForEach (line =>
			{
				line.y += scrollSpeed;
				line.block.ForEach( block =>
				{
					if( block != null )
					{
						block.addPos( scrollStep );
					}
				} );
			});

			//  存在する全てのアイテムドロップを舐める
			foreach(KeyValuePair<ItemData.TYPE, List<ItemCtrl>> pair in itemDictionary)
			{
				pair.Value.ForEach( itemCtrl =>{
					if (itemCtrl!=null) {
						// Items scroll with the blocks and stay paused while they move.
						itemCtrl.pause = true;
						itemCtrl.transform.position += new Vector3( 0.0f, scrollSpeed );
					}
				} );
			}

			// スクロール終了判定
			if (ctrlMode==CTRLMODE.NORMAL) {

				//  存在する全てのアイテムドロップを舐める
				foreach(KeyValuePair<ItemData.TYPE, List<ItemCtrl>> pair in itemDictionary)
				{
					//  一時変数に格納
					List<ItemCtrl> itemList = pair.Value;
					ItemData.TYPE type = pair.Key;

					switch (type)
					{
					case ItemData.TYPE.APPLE:
					case ItemData.TYPE.GOLDEN_APPLE:
						
						itemList.ForEach(itemCtrl => {
							if (itemCtrl)
							{
								// Shifting the item back down by the scrolled height finds its
								// cell in the grid as it stood before the top rows are removed.
								IntPosition2D initialPos = getIndex( itemCtrl.transform.position.x, itemCtrl.transform.position.y - spriteSize.y * scrollLineNum );
								// An item above the last removed row is disabled if any cell from
								// its row down to that row is not empty; rows above the grid give
								// ERROR and count too. Items at or below lineMax are disabled as
								// well.
								if ( scrollLineNum - 1 > initialPos.y )
								{
									for (int index = initialPos.y; index < scrollLineNum; index++)
									{
										if (getBlockType( initialPos.x, index ) != BlockData.TYPE.NONE)
										{
											itemCtrl.enabled = false;
											break;
										}
									}
								}
								else if ( initialPos.y >= lineMax )
								{
									itemCtrl.enabled = false;
								}
							}
						});

						// Destroyed items go first so that the enabled check below never reads
						// one.
						itemList.RemoveAll( obj => obj == null );
						itemList.RemoveAll( obj => obj.enabled == false );
						break;
					} // switch(drop_type) 終端
				} // KeyValuePair 終端
				
				// The scrolled rows are released first and then removed, so the remaining rows are
				// re-indexed from 0.
				for (int i=0;i<scrollLineNum;i++) {
					// 不要LINEの削除
					mapList[i].blockRelease();
				}
				// スクロールした分を消す
				mapList.RemoveRange( 0, scrollLineNum );
			}
		}

		// 見えないブロックはオブジェクトを削除
		foreach( LINEDATA in_line in mapList ) {
			for (int i=0;i<in_line.blockNum;i++) {
				// On every frame, the GameObject of each empty cell is destroyed while its
				// BlockData stays in the row.
				if ( in_line.block[i] != null && in_line.block[i].type == BlockData.TYPE.NONE && in_line.block[i].obj != null ) {
					Destroy( in_line.block[i].obj );
					in_line.block[i].obj = null;
				}
			}
		}
	}

	void OnGUI() {
	}
}
