/*
 * Watches play each frame and runs up to three one-time lessons, each gated by a saved UserConfig
 * flag. They are a tap hint while the player is stunned by a block, a skill popup followed by a
 * tap hint on the full gauge, and a fever explanation. Popups pause GameMain, and closing them
 * resumes it. Finished lessons set their flag and isSave, and GameMain calls Save at game end so
 * the config is written once.
 */
using UnityEngine;

/// <summary>
/// シーンチュートリアルクラス
/// </summary>
public class GameTutorial : SceneTutorial {

	/// <summary>
	/// Skill lesson steps, in order: waiting for a usable full gauge, popup shown, tap hint shown.
	/// </summary>
	private enum SKILLSTATE {
		START,
		POP_UP,
		TAP,
	}

	private PlayerUnit playerUnit;

	private bool isSave = false;

	private GameObject prefabFeverInfo;
	private GameObject feverInfo;

	private bool skillNewGuidFlg;	// 「ハムケツ」新規取得チュートリアルか

	private SKILLSTATE skillState;

	void Awake() {

		// Depends on GameMain having set uiRoot and playerUnit before instantiating this object.
		uiRoot = GameMain.Instance.uiRoot;
		playerUnit = GameMain.Instance.playerUnit;

		prefabFeverInfo = Resources.Load( "prefab/game/ui/FeverInfo" ) as GameObject;
		UseTapUp();
		UsePopUp();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


		UserConfig.ConfigTutorial tutorial = ResourceSingletonBehavior<UserConfig>.Instance.Tutorial;


		// ブロックチュートリアル
		if( !tutorial.gameFirstBlock ) {
			// The block hint appears when the player first enters STUN and is removed, marking the
			// lesson done, once STUN ends.
			if( !tapUps.ContainsKey( "block" ) ) {
				// ブロック衝突表示
				if( playerUnit.moveMode == MOVEMODE.STUN ) {
					Vector3 upPos = GetPlayerPosition( 1 );

					PlayTapUp( "block", upPos, Vector3.zero, false, true );
	        				ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial(gameObject,new string[] { "GameTutorial", "Update" },2);
				}
			} else {
				// ブロック衝突終了
				if( playerUnit.moveMode != MOVEMODE.STUN ) {
					StopTapUp( "block" );
					tutorial.gameFirstBlock = true;
					isSave = true;
				}
			}
		}

		// スキルチュートリアル
		if( !tutorial.gameFirstSkill || skillNewGuidFlg ) {
			HamuketuGauge skillGauge = GameMain.Instance.hamuketuGauge;
			switch( skillState ) {
			case SKILLSTATE.START :

				if( skillGauge.buttonEnabeled ) {
					if( playerUnit.skillCtrl && playerUnit.skillCtrl.EnableAction() ) {

						if( !skillNewGuidFlg ) {
        							ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial(gameObject,new string[] { "GameTutorial", "Update" },3);
						}

						// スキル発動表示
						Vector3 popUpPos = new Vector3( -93f, -30f, 0f );
						PlayPopUp( skillGauge.transform.position, popUpPos, "スキルが使えるようになったよ！", PartsPopUp.ARROW.LEFT_TOP, true, true );

						// 吹き出しの大きさを設定する
						GameObject popupWaku = GameObject.Find( "WindowBase/Window" );
						UISprite popupSprite = popupWaku.GetComponent< UISprite >();
						popupSprite.spriteName = "tutorial_waku04";

						// Play stays paused while the popup is open.
						GameMain.Instance.pause( true );

						skillState = SKILLSTATE.POP_UP;
					}
				}
				break;
			case SKILLSTATE.POP_UP :
				// A popup that is gone or hidden has been closed: play resumes and a tap hint
				// points at the gauge.
				if( !popUp || popUp.activeSelf == false ) {
					if( !skillNewGuidFlg ) {
        							ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial(gameObject,new string[] { "GameTutorial", "Update" },4);
					}

					GameMain.Instance.pause( false );
					Vector3 offset = new Vector3( 0f, -20f, 0f );
					PlayTapUp( "skill", skillGauge.transform.position, offset, true, false );

					skillState = SKILLSTATE.TAP;
				}
				break;
			case SKILLSTATE.TAP :
				// GameMain disables the gauge button when the skill fires, which ends this lesson;
				// a new-skill lesson object then removes itself.
				if( skillGauge.buttonEnabeled == false ) {
					if( !skillNewGuidFlg ) {
        							ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial(gameObject,new string[] { "GameTutorial", "Update" },5);
					}

					StopTapUp( "skill" );
					tutorial.gameFirstSkill = true;
					isSave = true;

					if( skillNewGuidFlg ) {
						Destroy( this.gameObject );
					}
				}
				break;
			default :
				break;
			}
		}

		// フレバーチュートリアル
		if( !tutorial.gameFirstFever ) {
			// When fever first starts, the explanation is shown and play pauses; once it is
			// deactivated, it is destroyed, play resumes and the lesson is marked done.
			if( !feverInfo ) {
				if( GameMain.Instance.feverMode ) {
       					ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial(gameObject,new string[] { "GameTutorial", "Update" },99);
					// フレバー説明開始
					PlayFeverInfo();
					GameMain.Instance.pause( true );
				}
			} else if( feverInfo.activeSelf == false ) {
				// フレバー説明終了
				Destroy( feverInfo );

				GameMain.Instance.pause( false );

				tutorial.gameFirstFever = true;
				isSave = true;
			}
		}
	}


	// チュートリアル終了時の処理
	public void Save() {
		// Writes the config only if a lesson finished during this session.
		if( isSave ) ResourceSingletonBehavior<UserConfig>.Instance.SaveTutorial();
	}

	// フレバーインフォメーション呼び出し
	private void PlayFeverInfo() {
		if( prefabFeverInfo ) {
			Vector3 pos = GetPlayerPosition( 1 );
			pos.x = 0;
			feverInfo = GameObject.Instantiate( prefabFeverInfo, pos, Quaternion.identity ) as GameObject;
		}
	}


	// プレイヤーの座標取得
	private Vector3 GetPlayerPosition( int indexOffset = 0 ) {
		StageCtrl sc = GameMain.Instance.stageCtrl;
		IntPosition2D pPos = sc.getIndex( playerUnit.getPos().x, playerUnit.getPos().y );
		// Takes the player's row plus indexOffset and returns the player's x with that line's y
		// minus half a block height.
		LINEDATA uLine = sc.getLineData( pPos.y + indexOffset );
		return new Vector3( playerUnit.getPos().x, uLine.y - ( sc.spriteSize.y * 0.5f ), 0 );
	}


	public void setSkillNewGuidFlg() {
		skillNewGuidFlg = true;
	}
}
