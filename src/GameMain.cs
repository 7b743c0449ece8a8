/*
 * Runs one timed play session. Awake wires up the UI widgets, player, stage, tutorials and music,
 * and Start holds the timer and player paused. Update then counts lifeTime down, breaks tapped
 * blocks, switches fever on and off, handles stage scrolling and drives the skill gauge. Two
 * shared fields gate this flow: timeStop freezes the countdown and tap handling, and ctrlMode
 * moves between NORMAL play, SCROLL (timer frozen until stage and player both report NORMAL) and
 * END. END is entered once the truncated timer reaches zero; scores and currencies are then saved
 * and the result scene is loaded on top. Pause requests from buttons, the skill effect and
 * GameTutorial all go through pause().
 */
using System.Collections.Generic;
using UnityEngine;

public class GameMain : SingletonBehaviour<GameMain> {

	/// <summary>
	/// Session length in seconds; Awake copies it into lifeTime and into the time button's maximum.
	/// </summary>
	private const float lifeTimeMax = 60.0f;

	public UIRoot			uiRoot			{ get; private set; }
	public HamuketuGauge			hamuketuGauge	{ get; private set; }
	private FeverLabel feverLabel;
	private TimeBtn			timeBtn;
	private CountDown		countDown;
	private AppleNumLabel	appleNumLabel;
	private GoldAppleNumLabel goldappleNumLabel;
	private GameObject		pauseIcon;
	private MainCamera		mainCamera;
	/// <summary>
	/// Filled from the gamebgm object. By use, index 0 is the normal track, 1 the fever track and 2
	/// the countdown track, so that object needs at least three AudioSources.
	/// </summary>
	private AudioSource[]		bgm;

	public	PlayerUnit playerUnit { get; private set; }

	public StageCtrl stageCtrl { get; private set; }

	/// <summary>
	/// Seconds left. It only falls while timeStop is false, and the end check truncates it, so play
	/// ends as soon as it drops below 1.0.
	/// </summary>
	public float lifeTime;
	/// <summary>
	/// True freezes the countdown, tap handling and fever timer; it is set by pause(), by Start,
	/// and each frame during SCROLL.
	/// </summary>
	private bool timeStop;
	private CTRLMODE ctrlMode;
	/// <summary>
	/// Public copy of ctrlMode, rewritten alongside it at each mode change.
	/// </summary>
	public CTRLMODE ctrlModeCP;
	private GUIText textAppleCnt;
	public bool feverMode { get; private set; }
	/// <summary>
	/// Seconds left in fever; Awake loads it from Parameter, but entering fever resets it from
	/// GameParameter.feverTimeMax.
	/// </summary>
	private float feverTime = 6.0f;
	public float scoreBoost = 1f;
	/// <summary>
	/// Multiplier applied to the apple total at game end, only when it differs from 1.
	/// </summary>
	public float adBoost = 1f;

	private List<GameObject> hamuketuGaugeIconList;	// ハムケツゲージ関連のアイコンのオブジェクト

	private GameObject prefabSkillEff;	// 「ハムケツ」エフェクト

	private GameTutorial gameTutorial;
	private GameObject tapGaidePrefab;
	private GameObject tapGaide;
	/// <summary>
	/// Idle countdown for the tap hint: it drops while the timer runs, each tap puts it back to 4,
	/// and at zero Update spawns the hint.
	/// </summary>
	private float tapGaideWait;

	/// <summary>
	/// When set, Update lifts the gauge count from zero to one each frame, so the gauge does not
	/// sit empty.
	/// </summary>
	public bool skillBoost;

	/// <summary>
	/// Spawns the skill effect, whose end callback fires the skill action and unpauses; play is
	/// paused meanwhile unless the stage is scrolling. If instantiation yields nothing, the
	/// callback runs at once so the skill still fires. Afterwards the selected character's skill
	/// loses its new flag and is saved.
	/// </summary>
	void Skill(){
	        ResourceSingletonBehavior<S3Manager>.Instance.kpiHistoryPlaySkillUse(new string[] { "GameMain", "Skill" });

		GameObject obj = GameObject.Instantiate( prefabSkillEff, Vector3.zero, Quaternion.identity ) as GameObject;

		if( obj ) {
			obj.GetComponent< SkillEffect >().endDelegate = SkillEffectEnd;

			if( ctrlMode != CTRLMODE.SCROLL ) {
				pause( true );
			}
		} else {
			SkillEffectEnd();
		}

		// 「ハムケツ」スキル使用リストの新規フラグを落とす。
		UserData.UserChara chara = ResourceSingletonBehavior<UserData>.Instance.GetSelectChara();
		UserData.UserSkill skill = ResourceSingletonBehavior<UserData>.Instance.GetUserSkill( chara.skillID );
		if( skill != null ) {
			skill.newFlg = false;
			ResourceSingletonBehavior<UserData>.Instance.SaveSkill();
		}
	}

	/// <summary>
	/// Reached through the effect's endDelegate or directly from Skill; runs the player's skill
	/// action if a SkillCtrl exists, then resumes timer and player.
	/// </summary>
	private void SkillEffectEnd(){
		if( playerUnit.skillCtrl ) playerUnit.skillCtrl.Action();
		pause( false );
	}

	/// <summary>
	/// Pause menu prefab, instantiated by pauseBtn outside SCROLL.
	/// </summary>
	private Object prefabMenuRoot;

	private bool firstTutorial = false;

	void Awake() {
		// A duplicate GameMain destroys its own GameObject and stops here, so only the singleton
		// instance wires the scene.
		if( this != SingletonBehaviour<GameMain>.Instance ) {
			Destroy( this.gameObject );
			return;
		}

		ResourceSingletonBehavior<S3Manager>.Instance.setPlayID( this.gameObject, this.GetType().FullName );
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation( this.gameObject, new string[] { "GameMain", "Awake" } );
        	ResourceSingletonBehavior<S3Manager>.Instance.kpiHistoryPlay(0,0,0,lifeTime,new string[] { "GameMain", "Awake" });
	        ResourceSingletonBehavior<S3Manager>.Instance.kpiHistoryPlayBp(new string[] { "GameMain", "Awake" });
	        ResourceSingletonBehavior<S3Manager>.Instance.kpiHistoryPlaySkill(new string[] { "GameMain", "Awake" });

		// UI取得
		GameObject  UI_ROOT = GameObject.Find("Game_UI_ROOT");
										// GameObject.Find and FindChild return null when a name is
										// missing, so each chained lookup below needs its object
										// present.
										uiRoot			= UI_ROOT.GetComponent<UIRoot>();
		GameObject  uiobj				= uiRoot.transform.FindChild("fever_Root").gameObject;
									feverLabel			= uiobj.GetComponent<FeverLabel>();
		uiobj				= uiRoot.transform.FindChild("HamuketuGauge").gameObject;
									hamuketuGauge		= uiobj.GetComponent<HamuketuGauge>();
		uiobj				= uiRoot.transform.FindChild("CountDown").gameObject;
								countDown				= uiobj.GetComponent<CountDown>();

		Transform topUI = uiRoot.transform.FindChild("Top_UI");
		uiobj = topUI.FindChild("time_btn").gameObject;
									timeBtn				= uiobj.GetComponent<TimeBtn>();
		uiobj				= topUI.FindChild("AppleNumLabel" ).gameObject;
									appleNumLabel		= uiobj.GetComponent<AppleNumLabel>() ;							
		uiobj				= topUI.FindChild("GoldAppleNumLabel" ).gameObject;
									goldappleNumLabel	= uiobj.GetComponent<GoldAppleNumLabel>() ;							
		pauseIcon			=  topUI.FindChild("PauseBtn").gameObject;


		//---- ハムケツゲージ取得
		hamuketuGaugeIconList = new List< GameObject >();
		hamuketuGaugeIconList.Add( GameObject.Find( "HamuketuGauge_01" ) );
		hamuketuGaugeIconList.Add( GameObject.Find( "HamuketuGauge_02" ) );
		hamuketuGaugeIconList.Add( GameObject.Find( "HamuketuGauge_03" ) );
		hamuketuGaugeIconList.Add( GameObject.Find( "HamuketuGauge_04" ) );
		hamuketuGaugeIconList.Add( GameObject.Find( "HamuketuGauge_05" ) );
		hamuketuGaugeIconList.Add( GameObject.Find( "HamuketuGauge_06" ) );
		// 初期化
		hamuketuGaugeIconList.ForEach((GameObject icon) => {
			icon.SetActive( false );
		});

		// プレイヤー生成
		Object prefabPlayer = Resources.Load( "prefab/game/PlayerUnit" );
		GameObject go = GameObject.Instantiate( prefabPlayer ) as GameObject;
		playerUnit = go.GetComponent< PlayerUnit >();

		// ステージ取得
		stageCtrl = GameObject.Find( "Stage" ).GetComponent< StageCtrl >();

		// Collects tutorial flag changes so SaveTutorial runs at most once here.
		bool  tutorialSaveFlag = false;

		// トライアル初回演出
		UserConfig.ConfigTutorial tutorial = ResourceSingletonBehavior<UserConfig>.Instance.Tutorial;
		// On first play, mission texts are shown and the start button is hidden, then brought back
		// three seconds later via Invoke; the intro is marked as seen.
		if( tutorial.gameFirstInfo == false ) {

			// 処理落ち対策 レーン移動の説明画像を削除する
			Destroy( GameObject.Find( "main_info2" ) );

			tutorial.gameFirstInfo = true;
			tutorialSaveFlag = true;

			// ミッション表示。
			ResourceSingletonBehavior<Mission>.Instance.viewMissionText( "missionText", 0, false );
			ResourceSingletonBehavior<Mission>.Instance.viewMissionText( "missionTextAppleCount", 2, false );

			// Must run while the button is still active, because GameObject.Find cannot locate
			// inactive objects.
			objSetActiveByFalse();
			Invoke("objSetActiveByTrue", 3f);
			firstTutorial = true;
		} else {

			// 処理落ち対策 左レーン移動の説明画像を削除する
			Destroy( GameObject.Find( "main_info" ) );

			// 通常時はリンゴの取得数だけ表示
			ResourceSingletonBehavior<Mission>.Instance.viewMissionText( "missionText2", 0, false );
			ResourceSingletonBehavior<Mission>.Instance.viewMissionText( "missionTextAppleCount2", 2, false );

			firstTutorial = false;
		}

		// スキル演出
		if( tutorial.homeState == (int)HomeTutorial.STATE.GUIDE_SKILL ) {
			tutorial.homeState = (int)HomeTutorial.STATE.END;
			tutorialSaveFlag = true;
		}
		// skillGameFlag is turned on once either the skill status flag or the skill new flag is
		// already set.
		if( !tutorial.skillGameFlag ) {
			if( tutorial.skillStatusFlag || tutorial.skillNewFlag ) {
				tutorial.skillGameFlag = true;
				tutorialSaveFlag = true;
			}
		}

		if( tutorialSaveFlag ) ResourceSingletonBehavior<UserConfig>.Instance.SaveTutorial();

		// ゲーム内チュートリアル
		if( !tutorial.gameFirstBlock || !tutorial.gameFirstFever || !tutorial.gameFirstSkill ) {
			// Created only while at least one of the three in-game lessons is unfinished.
			// GameTutorial's Awake reads uiRoot and playerUnit from this instance, so this has to
			// follow their assignment above.
			Object prefabGameTutorial = Resources.Load( "prefab/game/GameTutorial" );
			GameObject goGameTutorial = GameObject.Instantiate( prefabGameTutorial ) as GameObject;
			gameTutorial = goGameTutorial.GetComponent<GameTutorial>();
		}

		ResourceSingletonBehavior<PlaySound>.Instance.setBGM();
		bgm = GameObject.Find("gamebgm").GetComponents<AudioSource>();
		// Only the normal track starts here; Update switches to the fever and countdown tracks.
		bgm[0].Play();

		// The timer starts full, but Start sets timeStop, so nothing counts down until
		// pause(false) is called.
		lifeTime = lifeTimeMax;
		timeBtn.time = lifeTime;
		timeBtn.timeMax = lifeTimeMax;
		timeStop = false;
		ctrlMode = CTRLMODE.NORMAL;
		ctrlModeCP = ctrlMode;
		textAppleCnt = GameObject.Find( "TXT_APPLECNT" ).GetComponent< GUIText >();
		textAppleCnt.transform.position = new Vector2( 0.05f, 0.86f );
		GameScore.instance.reset();
		feverMode = false;
		feverTime = ResourceSingletonBehavior<Parameter>.Instance.feverTime;

		prefabSkillEff = Resources.Load( "prefab/game/ui/SkillEffectTap" ) as GameObject;

		ResourceSingletonBehavior<BoostItemManager>.Instance.boostStart();

		tapGaidePrefab = Resources.Load( "prefab/tutorial/TapUp" ) as GameObject;
		tapGaideWait = 4f;

		// DBG000 must exist as a child of this object; dbgFunc moves it every frame.
		DBG000 = transform.FindChild( "SQ_GUIDE_DBG000" ).gameObject;

		prefabMenuRoot = Resources.Load( "prefab/MenuRoot" );

		if( firstTutorial ) {
			// On first play the fever counter starts at 5 rather than at whatever the reset above
			// left.
			GameScore.instance.feverCnt = 5;
		}

		// インタースティシャル広告を事前ロードする
		ResourceSingletonBehavior<IMobileAd>.Instance.request( ResourceSingletonBehavior<IMobileAd>.Instance.getConstInterstitial(), null );
	}


	// Use this for initialization
	void Start () {
		// Holds player and timer until pause(false) is called, for example by mainInfoEnd or
		// SkillEffectEnd.
		playerUnit.pause = true;
		timeStop = true;
	}
	
	// Update is called once per frame
	void Update () {
		// The timer, pause icon and hint countdown advance only while unpaused; when paused, the
		// pause icon is left as it is during SCROLL.
		if( timeStop == false ) {
			lifeTime -= Time.deltaTime;
			pauseIcon.SetActive( true );
			if( ctrlMode != CTRLMODE.END ) tapGaideWait -= Time.deltaTime;
		} else {
			if( ctrlMode != CTRLMODE.SCROLL ) {
				pauseIcon.SetActive( false );
			}
		}

		// The hint is created once the idle countdown runs out and none is on screen.
		if( tapGaideWait <= 0 && !tapGaide ) {
			tapGaideCreate();
		}

			
		// Timer
		if( (int)lifeTime <= 0 ) {
			// End-of-game bookkeeping runs only on the first ending frame; after that ctrlMode is
			// END and only the reset below repeats.
			if( ctrlMode != CTRLMODE.END ) {
				//ゲーム終了時処理

				if( tapGaide ) {
					tapGaideDestroy();
				}

				if( adBoost != 1 ) {

					// The boost scales the total and the fever part is taken back out. For
					// example, apple 40, feverApple 10 and adBoost 1.5 give (int)(50*1.5)-10 = 65,
					// and the shown total becomes 75.
					GameScore.instance.apple = ( int )( ( GameScore.instance.apple + GameScore.instance.feverApple ) * adBoost )
						- GameScore.instance.feverApple;
				}



				GameScore.instance.viewAppleCnt = GameScore.instance.apple + GameScore.instance.feverApple;
				GameScore.instance.viewGoldenAppleCnt = GameScore.instance.goldenApple;

				ResourceSingletonBehavior<ScoreData>.Instance.scoreQueue = GameScore.instance.score;
				ResourceSingletonBehavior<ScoreData>.Instance.appleQueue = GameScore.instance.viewAppleCnt;
				ResourceSingletonBehavior<ScoreData>.Instance.Save();

				// ミッション達成の更新
				ResourceSingletonBehavior<Mission>.Instance.upMissionNo( GameScore.instance.viewAppleCnt );
				
				// The wallet gains the shown apple total plus its mission incentive, minus the
				// apples charged by BoostItemManager; golden apples also add the fever golden
				// apples.
				ResourceSingletonBehavior<UserData>.Instance.Common.apple += GameScore.instance.viewAppleCnt
								 + ResourceSingletonBehavior<Mission>.Instance.missionIncentive( GameScore.instance.viewAppleCnt )
								 - ResourceSingletonBehavior<BoostItemManager>.Instance.getPaymentAppleCredit();

				ResourceSingletonBehavior<UserData>.Instance.Common.goldenApple += GameScore.instance.viewGoldenAppleCnt
															     + GameScore.instance.feverGoldenApple;
 
				ResourceSingletonBehavior<UserData>.Instance.SaveCommon();

				// The result scene loads additively over this one, and the game UI is hidden
				// rather than destroyed.
				Application.LoadLevelAdditive("result");
				uiRoot.gameObject.SetActive( false );

				UserConfig.ConfigTutorial tutorial = ResourceSingletonBehavior<UserConfig>.Instance.Tutorial;
				bool tutorialSaveFlag = false;
				if( tutorial.homeState == (int)HomeTutorial.STATE.GUIDE_PLAY ) {
					tutorial.homeState = (int)HomeTutorial.STATE.GAME_APPLE;
					tutorialSaveFlag = true;
				}
				if( !tutorial.boostItemFlag ) {
					tutorial.boostItemFlag = true;
					tutorialSaveFlag = true;
				}

				if( tutorialSaveFlag ) ResourceSingletonBehavior<UserConfig>.Instance.SaveTutorial();

				// GameTutorial's own completion flags are written only here, at game end.
				if( gameTutorial ) {
					gameTutorial.Save();
				}

			} // ゲーム終了時処理

			// Re-applied every frame once ended: mode stays END, the timer is pinned at 0, and all
			// three tracks are stopped.
			ctrlMode = CTRLMODE.END;
			ctrlModeCP = ctrlMode;
			lifeTime = 0f;
			bgm[0].Stop();
			bgm[1].Stop();
			bgm[2].Stop();
		}
		timeBtn.time = lifeTime;

		// Count Down
		if( (int)lifeTime <= CountDown.COUNT_DOWN_TIME ) {
			// The countdown appears once the truncated time reaches COUNT_DOWN_TIME. Its track
			// replaces the normal one only outside fever; the end of fever picks it up later.
			if( countDown.gameObject.activeSelf == false ) {
				if (!feverMode){
					bgm[2].Play();
					bgm[0].Stop();
				}

				countDown.gameObject.SetActive( true );
			}
			countDown.SetTime( lifeTime );
		}

		switch( ctrlMode ) {
		case CTRLMODE.NORMAL:
			// Player Position
			IntPosition2D uPos = stageCtrl.getIndex( playerUnit.getPos().x, playerUnit.getPos().y);
			// When the player's row index passes refreshLine, the stage starts refreshing and play
			// switches to SCROLL until stage and player settle.
			if( stageCtrl.refreshLine < uPos.y ) {
				ctrlMode = CTRLMODE.SCROLL;
				ctrlModeCP = ctrlMode;
				stageCtrl.startStageRefresh( stageCtrl.underLineNum );
				playerUnit.startStageRefresh();
			}
			if( timeStop == false ) {
				// 「ブロック壊す」タッチチェック（「フィーバーモード」中＝スクリーンタッチの場合はドラッグ操作中は常に壊す）
				if( Input.GetMouseButtonDown(0) || ( Input.GetMouseButton(0) && feverMode ) ) {
					Vector3 fingerPos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
					BLOCKSTATE state = stageCtrl.getBlockState( fingerPos.x, fingerPos.y );
					// ERROR and NORMAL blocks are skipped, and each successful break adds 100 to
					// the score.
					if ( state.type != BlockData.TYPE.ERROR && state.type != BlockData.TYPE.NORMAL ) {						
						bool isBreak = stageCtrl.setBlockBreak( state.index_x, state.index_y );
						if( isBreak ) { GameScore.instance.score += 100; }
					}

					// Any tap clears a visible hint or restarts its idle countdown at 4 seconds.
					if( tapGaide ) {
						tapGaideDestroy();
					} else {
						tapGaideWait = 4;
					}
				}

				if( feverMode ) {
					// FeverMode
					feverTime -= Time.deltaTime;
					if( feverTime <= 0.0f ) {
						// Leaving fever clears stage items, zeroes the counter, and returns to the
						// countdown or normal track depending on the remaining time.
						stageCtrl.clearItem();
						GameScore.instance.feverCnt = 0;
						feverTime = 0;
						feverMode = false;
						stageCtrl.feverModeChange( feverMode );
						// Goes back to countdown music if fever ends once the countdown shows.
						if ((int)lifeTime <= CountDown.COUNT_DOWN_TIME){
							bgm[2].Play();
						}else{
							bgm[0].Play();
						}
						bgm[1].Stop();
						feverLabel.labelOFF();
					}
				} else {
					// Fever starts once the counter reaches Parameter.feverApple; the counter is
					// zeroed, so the next fever needs a full count again.
					if( ResourceSingletonBehavior<Parameter>.Instance.feverApple <= GameScore.instance.feverCnt ) {
						ResourceSingletonBehavior<S3Manager>.Instance.kpiHistoryPlay(2,GameScore.instance.apple,GameScore.instance.goldenApple,lifeTime,new string[] { "GameMain", "Update" });
						feverMode = true;
						feverTime = GameParameter.instance.feverTimeMax;
						GameScore.instance.feverCnt = 0;
						stageCtrl.feverModeChange( feverMode );
						ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_004");
						bgm[0].Stop();
						bgm[2].Stop();
						bgm[1].Play();
						feverLabel.labelON();
					}
				}

			}
			break;
		case CTRLMODE.SCROLL :
			// The timer is forced frozen every frame; play resumes only after both stage and
			// player are back in NORMAL.
			timeStop = true;

			if( stageCtrl.ctrlMode == CTRLMODE.NORMAL && playerUnit.ctrlMode == CTRLMODE.NORMAL ) {
				ctrlMode = CTRLMODE.NORMAL;
				ctrlModeCP = ctrlMode;
				timeStop = false;
			}
			break;
		case CTRLMODE.END :
			// Called again on every frame spent in END.
			playerUnit.end();
			stageCtrl.end();
			textAppleCnt.enabled = false;
			break;
		default :
			break;
		}


		// コインとリンゴの取得数を表示する
		if( ctrlMode != CTRLMODE.END ) {
			appleNumLabel.setAppleNum( GameScore.instance.apple );
			goldappleNumLabel.setAppleNum( GameScore.instance.goldenApple );
		}

		// ハムケツブーストゲージ更新
		const int HAMUKETUGAUGE_START_INDEX = 1;
		if( skillBoost ) {
			// With the boost on, an empty gauge is bumped to one; the loop below then redraws
			// every icon from that count.
			if( GameScore.instance.hamuketu == 0 ) {
				hamuketuGaugeIconList[ HAMUKETUGAUGE_START_INDEX ].SetActive( true );
				GameScore.instance.hamuketu++;
			}
		}
		// Icons are recomputed from the count every frame: with hamuketu 3, icons 0 to 2 show and
		// the rest hide. hamuketuMax must not exceed the six icons added in Awake, or the index
		// goes out of range.
		for( int i = 1; i <= GameScore.hamuketuMax; i++ ) {
			if( i <= GameScore.instance.hamuketu ) {
				hamuketuGaugeIconList[ i - 1 ].SetActive( true );
			} else {
				hamuketuGaugeIconList[ i - 1 ].SetActive( false );
			}

		}
		if( GameScore.instance.hamuketu == GameScore.hamuketuMax ) {

			// A new-skill lesson is spawned only when no tutorial object exists, the selected
			// skill is still marked new, and fever is off.
			if( !gameTutorial && getSkillNewFlg() && !feverMode ) {
				// チュートリアルを表示
				Object prefabGameTutorial = Resources.Load( "prefab/game/GameTutorial" );
				GameObject goGameTutorial = GameObject.Instantiate( prefabGameTutorial ) as GameObject;
				gameTutorial = goGameTutorial.GetComponent<GameTutorial>();
				gameTutorial.setSkillNewGuidFlg();

			}

			// ハムケツゲージが溜まったら、点滅処理＆タップ可能に
			hamuketuGauge.flashStart();
			hamuketuGauge.buttonEnabeled = true;
		} else {
			hamuketuGauge.flashEnd();
			hamuketuGauge.buttonEnabeled = false;
		}

		dbgFunc();
	}

	public void hamuketuGaugeTouch() {

		// Ignored during SCROLL. Otherwise it fires only if the player has a SkillCtrl that allows
		// action; the gauge is then emptied and disabled before the skill starts.
		if( ctrlMode == CTRLMODE.SCROLL ) return;

		SkillCtrl ctrl = playerUnit.skillCtrl;
		if( ctrl && ctrl.EnableAction() ) {
			// スキル発動時の処理
			hamuketuGauge.flashEnd();
			hamuketuGauge.buttonEnabeled = false;
			GameScore.instance.hamuketu = 0;
			ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_002");
			Skill();
		}
	}

	//メインデモ終了
	public void mainInfoEnd() {
		// Removes the intro demo root and releases the pause that Start applied.
		Destroy( GameObject.Find( "mainInfo_Root" ) );

		pause( false );
	}

	//一時停止ボタン
	public void pauseBtn() {
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_009");

		// During SCROLL the tap only plays the sound; otherwise pause is toggled and the menu
		// opens.
		pauseBtnsub();
		if( ctrlMode != CTRLMODE.SCROLL ) {
			GameObject.Instantiate( prefabMenuRoot, Vector3.zero, Quaternion.identity );
		}
	}
	public void pauseBtnsub() {
		if( ctrlMode != CTRLMODE.SCROLL ) {
			// Toggles the state: a running timer is paused and a paused one resumed.
			bool isPause = ( timeStop == false ) ? true : false;
			pause( isPause );
		}
	}

	public void pause( bool isPause, bool withPlayer = true ) {
		timeStop = isPause;
		// With withPlayer false, only the timer freezes and the player keeps moving.
		if( withPlayer ) playerUnit.pause = isPause;
	}

	public List< GameObject > getHamuketuGaugeIconList() {
		// Hands out the list itself, not a copy.
		return hamuketuGaugeIconList;
	}

	// Debug
	private GameObject DBG000;
	void OnGUI() {

		// Diagnostic labels are drawn only while the D key is held.
		if( Input.GetKey( KeyCode.D ) ) {
			dbgGUI();
		}
	}

	#region Debug
	void dbgFunc() {
		// Keeps DBG000 at a fixed height above the stage and maps keys to test actions. T and Y
		// set the timer high or to 1, F fills the fever counter, R ends the game, S presses the
		// gauge and O plays the skill effect.
		float sizeY = stageCtrl.spriteSize.y;
		Vector3 pos = playerUnit.transform.position;
		pos.y -= ( sizeY * 0.5f );
		DBG000.transform.position = new Vector3( 0, 480f + (sizeY * 2 ) );

		if( Input.GetKey( KeyCode.T ) ) {
			lifeTime = 100000;
		}
		if( Input.GetKey( KeyCode.Y ) ) {
			lifeTime = 1;
		}
		if( Input.GetKeyDown( KeyCode.F ) ) {
			GameScore.instance.feverCnt = ResourceSingletonBehavior<Parameter>.Instance.feverApple;
		}
		if( Input.GetKeyDown( KeyCode.R ) ) {
			lifeTime = 0;
		}
		if( Input.GetKeyDown( KeyCode.S ) ) {
			hamuketuGaugeTouch();
		}
		if( Input.GetKeyDown( KeyCode.O ) ) {
			GameObject skillEff = GameObject.Instantiate( prefabSkillEff, Vector3.zero, Quaternion.identity ) as GameObject;
			skillEff.GetComponent< SkillEffect >().endDelegate = SkillEffectEnd;
			timeStop = true;
		}
	}

	void dbgGUI() {

			// Shows the player's move modes and row index, plus the stage index and block state
			// under the pointer.
			GUI.Label( new Rect(0, Screen.height - 48, 100, 50), "MODE    :" + playerUnit.moveMode );
			GUI.Label( new Rect(0, Screen.height - 32, 200, 50), "MODEOLD :" + playerUnit.moveModeOld );
			GUI.Label( new Rect(0, Screen.height - 16, 200, 50), "MODENEXT:" + playerUnit.moveModeNext );

			IntPosition2D pIndex = stageCtrl.getIndex( playerUnit.getPos().x, playerUnit.getPos().y );
			GUI.Label( new Rect( 0, Screen.height - 64, 100, 50 ), "UserIndex:" + pIndex.x + "/" + pIndex.y );

			Vector3 pos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
			IntPosition2D index = stageCtrl.getIndex( pos.x, pos.y );
			GUI.Label( new Rect( 0, Screen.height - 96, 100, 50 ), "Index:" + index.x + "/" + index.y );
			GUI.Label( new Rect( 0, Screen.height - 80, 100, 50 ), "State:" + stageCtrl.getBlockState( pos.x, pos.y ).type );

	}
	#endregion Debug


	// チュートリアル関連
	private void objSetActiveByTrue(){

        	// Invoked three seconds after Awake on first play. The button is reached through
        	// main_info with Transform.Find because it is inactive, and GameObject.Find would miss
        	// it.
        	ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial(gameObject,new string[] { "GameMain", "objSetActiveByTrue" },1);

		GameObject obj = getObj("main_info");
		GameObject startButton = obj.transform.Find("gameStartButton").gameObject;
		if (startButton){
			startButton.SetActive(true);
		}
	}

	private void objSetActiveByFalse(){
		GameObject obj = getObj("gameStartButton");
		obj.SetActive(false);
	}

	private GameObject getObj(string name){
        	return GameObject.Find( name );
	}

	private void changeActive(GameObject obj,bool state){
        	obj.SetActive(state);
	}


	#region Tap
	void tapGaideCreate() {
		GameObject UI_ROOT = GameObject.Find("Game_UI_ROOT");
		// Skips when the UI root is missing or an earlier TapUp clone is still under it; otherwise
		// the hint is placed 60 units below the player.
		if( UI_ROOT == null ) return;

		Transform exist = UI_ROOT.transform.Find( "TapUp(Clone)" );
		if( exist != null )  return;

		Vector3 pos = playerUnit.transform.position + new Vector3( 0f, -60f, 0f );
		tapGaide = GameObject.Instantiate( tapGaidePrefab, pos, Quaternion.identity ) as GameObject;
		tapGaide.transform.parent = UI_ROOT.transform;
		// The same vector is reused as the position relative to the UI root after parenting.
		tapGaide.transform.localPosition = pos;
		tapGaide.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

		GameObject go1 = tapGaide.transform.Find( "CircleSprite1" ).gameObject;
		GameObject go2 = tapGaide.transform.Find( "CircleSprite2" ).gameObject;
		go1.transform.parent = tapGaide.transform;
		go2.transform.parent = tapGaide.transform;
		go1.SetActive( true );
		go2.SetActive( true );
	}

	void tapGaideDestroy() {
		// Removes the hint and restarts its idle countdown.
		GameObject.Destroy( tapGaide );
		tapGaideWait = 4;
	}

	#endregion Tap

	private bool getSkillNewFlg(){
        	// Reads the new flag of the selected character's skill; Update uses it to decide on
        	// the new-skill lesson.
        	UserData.UserChara chara = ResourceSingletonBehavior<UserData>.Instance.GetSelectChara();
        	UserData.UserSkill skill = ResourceSingletonBehavior<UserData>.Instance.GetUserSkill(chara.skillID);
        	return skill.newFlg;
	}

}
