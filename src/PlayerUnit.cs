/*
 * Moves the player character each frame as a small state machine. In normal play it runs left or
 * right, waits and turns at the side walls or at a block ahead, drops when its feet are over an
 * empty cell, and then lands or is stunned depending on how far it fell. moveMode is the current
 * state, moveModeNext the state queued after a wait or fall, and moveModeOld the state it left.
 * After startStageRefresh it rises with the stage scroll instead, using the same speed formula and
 * row count as StageCtrl so it stays level with the blocks.
 */
using UnityEngine;

public class PlayerUnit : MonoBehaviour {

	/// <summary>
	/// Pixels per 60 fps frame: 320 / 60 ≈ 5.33, so about 320 px per second; the +speed boost
	/// makes it 1.5 times.
	/// </summary>
	private float speed = 320.0f / 60.0f;
	private GameObject unitObj;
	private Animator unitAnimator;
	private Vector3 size;
	private float moveWaitTime;
	private const float moveWaitTimeLet = 1.0f;
	private float moveSum;
	public SkillCtrl skillCtrl { get; private set; }
	public MOVEMODE moveMode { get; set; }
	public MOVEMODE moveModeNext { get; set; }
	public MOVEMODE moveModeOld { get; set; }
	public float fallDist { get; private set; }
	public CTRLMODE ctrlMode { get; private set; }
	public bool pause { get; set; }

	public Vector2 getPos() {
		if (unitObj==null) { return Vector2.zero; }
		return unitObj.transform.position;
	}

	/// <summary>
	/// Acts only while a mode is queued and the unit is not stunned. Example: blocked while running
	/// right leaves WAIT, next LEFT, old RIGHT; this call turns that into RIGHT, WAIT, WAIT, so the
	/// turn is dropped and the run goes on.
	/// </summary>
	public void moveModeWriteBack() {
		if (moveModeNext!=MOVEMODE.WAIT) {
			if (moveMode!=MOVEMODE.STUN) {
				moveModeNext = MOVEMODE.WAIT;
				moveMode = moveModeOld;
				moveModeOld = MOVEMODE.WAIT;
			}
		}
	}

	public void startStageRefresh() {
		ctrlMode = CTRLMODE.SCROLL;
		moveSum = 0.0f;
		Debug.Log("### PlayerUnit Fall Start");
	}

	public void end() {
		ctrlMode = CTRLMODE.END;
	}

	void Awake() {
		skillCtrl = null;
		moveMode = MOVEMODE.RIGHT;
		moveModeNext = MOVEMODE.WAIT;
		moveModeOld = MOVEMODE.WAIT;
		moveWaitTime = 0.0f;
		fallDist = 0.0f;
		ctrlMode = CTRLMODE.NORMAL;
		pause = false;
		UserData.UserChara charaStatus = ResourceSingletonBehavior <UserData>.Instance.GetSelectChara() ;
		CharaData charaData = CharaDataManager.Instance.GetData((CharaDataManager.TYPE)(charaStatus.charaID));
		GameObject charaPrefab = Resources.Load("prefab/game/chara/Fenrovio") as GameObject;
		// The model is placed at this object's position plus the prefab's own offset and then
		// parented, so moving this transform to the start position below carries the model along
		// with that offset kept.
		unitObj = Instantiate(charaPrefab, transform.position + charaPrefab.transform.localPosition, charaPrefab.transform.rotation) as GameObject;
		unitObj.transform.parent = transform;
		unitAnimator = unitObj.GetComponent <Animator>();
		if (charaStatus.skillID > 0)
		{
			SkillData skillData = SkillDataManager.Instance.GetData((SkillDataManager.TYPE)(charaStatus.skillID));
			GameObject skillPrefab = Resources.Load("prefab/game/skill/" + skillData.resourceName) as GameObject;
			GameObject skillInstance = Instantiate(skillPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			skillCtrl = skillInstance.GetComponent<SkillCtrl>();
		}


	// 当たり判定半径

		size = new Vector3( 64.0f, 64.0f, 0.0f );


		// スタート位置設定

		transform.position = ResourceSingletonBehavior <Parameter>.Instance.playerStartPos;

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Pausing freezes the animation and skips movement, scrolling and item pickup for the
		// frame.
		if (pause)
		{
			unitAnimator.speed = 0;

			return;
		}
		else
		{
			unitAnimator.speed = 1;
		}
		switch (ctrlMode) {
		case CTRLMODE.NORMAL:
			UnitRun();
			SingletonBehaviour < GameMain >.Instance.stageCtrl.itemHit( transform.position, size.x * 0.5f );
			break;
		case CTRLMODE.SCROLL:
			UnitScroll();
			break;
		case CTRLMODE.END:
			// This runs after the speed was set back to 1 above, so the animation stays frozen
			// after end.
			unitAnimator.speed = 0;
			break;
		}
	}

	private void UnitScroll() {
		StageCtrl stageCtrl = SingletonBehaviour <GameMain>.Instance.stageCtrl;
		// 移動速度
		float scrollSpeed = GameParameter.instance.scrollSpeed / 60.0f * Time.deltaTime / 0.016666668f;
		float scrollLineNum = (float)stageCtrl.underLineNum;
		// The 60-based factors cancel, leaving scrollSpeed per second times deltaTime; e.g. 600 at
		// 30 fps gives 10 × 2 = 20 px. The last step is cut so the total rise is exactly
		// underLineNum rows: with 80 px rows, at moveSum 390 a 20 px step becomes 10 and control
		// returns to NORMAL.
		if (stageCtrl.spriteSize.y * scrollLineNum <= moveSum + scrollSpeed) {
			scrollSpeed = stageCtrl.spriteSize.y * scrollLineNum - moveSum;
			ctrlMode = CTRLMODE.NORMAL;
		}
		Vector3 scrollStep = new Vector3( 0.0f, scrollSpeed, 0.0f );
		moveSum += scrollSpeed;
		transform.position += scrollStep;
	}

	private void UnitRun() {
		bool animWall = false;
		bool animStun = false;

		float wallMargin = 32.0f;
		StageCtrl stageCtrl = SingletonBehaviour <GameMain>.Instance.stageCtrl;
		// ratio is 1 at 60 fps and 2 at 30 fps, so speed stays in pixels per 60 fps frame.
		float ratio = Time.deltaTime / 0.016666668f;
		float moveSpeed = ratio * speed;
		if (moveMode!=MOVEMODE.FALL) {
			// 浮いてしまったら落下させる
			BlockData.TYPE blockTypeF = stageCtrl.getBlockType( transform.position.x, transform.position.y - size.y * 0.5f );
			if (blockTypeF==BlockData.TYPE.NONE) {
				fallDist = 0.0f;
				moveModeOld = moveMode;
				if (moveMode!=MOVEMODE.STUN) {
					moveModeNext = moveMode;
				}
				else {
					moveModeNext = MOVEMODE.RIGHT;
				}
				moveMode = MOVEMODE.FALL;
			}
		}
		// 左回転走行中はX方向にスクロール
		if (moveMode==MOVEMODE.LEFT) {
			// The unit moves first, then tests the wall and the cell at its leading edge. The wall
			// stop is -270 + 32 + 32 = -206, and only the wall case pulls the position back.
			transform.position += new Vector3( ratio * -speed, 0.0f );
			transform.localScale = new Vector3( -1.0f, 1.0f, 1.0f );
			BlockData.TYPE blockTypeR = BlockData.TYPE.NONE;
			blockTypeR = stageCtrl.getBlockType( transform.position.x - size.x * 0.5f, transform.position.y );
			if (transform.position.x<=-270.0f+size.x*0.5f+wallMargin) {
				transform.position = new Vector3( -270.0f+size.x*0.5f+wallMargin, transform.position.y, transform.position.z );
				animWall = true;
				moveModeOld = moveMode;
				moveModeNext = MOVEMODE.RIGHT;
				moveMode = MOVEMODE.WAIT;
				if (moveWaitTime<=0.0f) {
					moveWaitTime = moveWaitTimeLet;
				}
			}
			else if (blockTypeR!=BlockData.TYPE.NONE) {
				animWall = true;
				moveModeOld = moveMode;
				moveModeNext = MOVEMODE.RIGHT;
				moveMode = MOVEMODE.WAIT;
				if (moveWaitTime<=0.0f) {
					moveWaitTime = moveWaitTimeLet;
				}
			}
		}
		// 右回転走行中はX方向にスクロール
		else if (moveMode==MOVEMODE.RIGHT) {
			transform.position += new Vector3( ratio * speed, 0.0f );
			transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			BlockData.TYPE blockTypeR = BlockData.TYPE.NONE;
			blockTypeR = stageCtrl.getBlockType( transform.position.x + size.x * 0.5f, transform.position.y );
			// Mirror of the left case: the wall stop is 270 - 32 - 32 = 206 and the queued turn is
			// to the left.
			if (270.0f-size.x*0.5f-wallMargin<=transform.position.x) {
				transform.position = new Vector3( 270.0f-size.x*0.5f-wallMargin, transform.position.y, transform.position.z );
				animWall = true;
				moveModeOld = moveMode;
				moveMode = MOVEMODE.WAIT;
				moveModeNext = MOVEMODE.LEFT;
				if (moveWaitTime<=0.0f) {
					moveWaitTime = moveWaitTimeLet;
				}
			}
			else if (blockTypeR!=BlockData.TYPE.NONE) {
				animWall = true;
				moveModeOld = moveMode;
				moveMode = MOVEMODE.WAIT;
				moveModeNext = MOVEMODE.LEFT;
				if (moveWaitTime<=0.0f) {
					moveWaitTime = moveWaitTimeLet;
				}
			}
		}
		// 待機モード（直進移動できない場合の停止時間を管理）
		else if (moveMode==MOVEMODE.WAIT) {
			if (moveModeNext!=MOVEMODE.WAIT) {
				animWall = true;
			}
			moveWaitTime -= Time.deltaTime;
			// When the countdown ends, the queued mode becomes current; if nothing was queued the
			// unit stays in WAIT.
			if (moveWaitTime<=0.0f) {
				moveWaitTime = 0.0f;
				moveModeOld = moveMode;
				moveMode = moveModeNext;
				moveModeNext = MOVEMODE.WAIT;
			}
		}
		// 落下中はY方向下へスクロール
		else if (moveMode==MOVEMODE.FALL) {
			float blockSizeY = stageCtrl.spriteSize.y;
			// The drop is split into whole row heights plus a remainder so that every row passed
			// is probed. A fast frame then cannot pass through a platform; e.g. 170 px with 80 px
			// rows gives two row steps and a 10 px rest.
			int blockFall = (int)(moveSpeed / blockSizeY);
			float blockMod = moveSpeed - blockSizeY * blockFall;
			Vector3 movePos = transform.position;
			BlockData.TYPE blockType = BlockData.TYPE.NONE;
			for (int i=0;i<blockFall;i++) {
				movePos.y -= blockSizeY;
				blockType = stageCtrl.getBlockType( movePos.x, movePos.y - size.y * 0.5f );
				if (blockType!=BlockData.TYPE.NONE) {
					break;
				}
			}
			if (blockType==BlockData.TYPE.NONE) {
				movePos.y -= blockMod;
				blockType = stageCtrl.getBlockType( movePos.x, movePos.y - size.y * 0.5f );
			}
			if (blockType!=BlockData.TYPE.NONE) {
				Vector3 blockPos = stageCtrl.getBlockCenter( movePos.x, movePos.y - size.y * 0.5f );
				// The feet are snapped onto the block: its center plus half a block plus half the
				// 64 px unit, minus 5. moveSpeed then becomes the distance actually dropped.
				movePos.y = blockPos.y + ( blockSizeY + size.y ) * 0.5f - 5f;
				moveSpeed = transform.position.y - movePos.y;
				fallDist += moveSpeed;
				// ブロックが足りなければ停止
				if (fallDist <= blockSizeY * 1.5f ) {
					// Falls of up to 1.5 row heights resume the queued mode, or LEFT if none was
					// queued.
					moveMode = moveModeNext;
					moveModeOld = MOVEMODE.WAIT;
					moveModeNext = MOVEMODE.WAIT;
					if (moveMode==MOVEMODE.WAIT) {
						moveMode = MOVEMODE.LEFT;
					}
				}
				// ブロックが足りていれば気絶Anim
				else {
					// A longer fall stuns the unit at its column center, keeps the mode to resume
					// in moveModeOld, and adds one to the score counter.
					moveMode = MOVEMODE.STUN;
					Vector3 stunPos = stageCtrl.playerStunPosition( movePos.x );
					movePos.x = stunPos.x;
					moveModeOld = moveModeNext;
					moveModeNext = MOVEMODE.FALL;
					GameScore.instance.hamuketuAdd( 1 );
					ResourceSingletonBehavior <PlaySound>.Instance.sePlay( "SE_000" );
				}
				fallDist = 0.0f;
			}
			else {
				fallDist += moveSpeed;
			}
			transform.position = movePos;
			GameScore.instance.distance += moveSpeed;
		}
		else if (moveMode==MOVEMODE.STUN) {
			animStun = true;
		}
		// All three flags are rewritten on every running frame, so any flag not set this frame is
		// cleared.
		unitAnimator.SetBool( "Wall", animWall );
		unitAnimator.SetBool( "Stun", animStun );
		unitAnimator.SetBool( "Fall", moveMode==MOVEMODE.FALL );
	}

	public Animator getUnitAnimator()
	{
		return unitAnimator;
	}
	
	public void changeBoostSpeed()
	{
		// The increase compounds: two calls give 2.25 times the base speed.
		speed *= 1.5f;
	}
}
