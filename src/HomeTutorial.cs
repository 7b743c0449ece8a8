/*
 * Drives the home tutorial as a state machine whose current step is stored as an int in
 * UserConfig.Tutorial.homeState. Start remaps an interrupted waiting step and enters it.
 * ChangeState lets AdjustState skip steps that have no apples to work with, runs that step's setup
 * (collider locks, popups, hand taps, glitter) and saves when the stored step changes. Update
 * reads the stored step each frame and calls its check, which advances the machine once the player
 * has done the expected action.
 */
using UnityEngine;
using System.Collections.Generic;

// ゲームスタートチュートリアル
public class HomeTutorial : SceneTutorial {

	/// <summary>
	/// Steps are saved as ints, so reordering or inserting members changes what stored progress
	/// means.
	/// </summary>
	public enum STATE {
		GUIDE_PLAY,			// プレイガイド
		GAME_APPLE,			// ゲーム進行でりんごゲット
		TREE_APPLE,			// りんごの木でりんご収穫ガイド
		WAIT_SAVE_APPLE,	// りんご移動完了まで待機
		WAIT_END_HARVEST,	// 収穫終了まで待機
		EAT_APPLE,			// リンゴを食やさせるガイド
		WAIT_EAT_APPLE,		// リンゴをたべる終了
		EAT_GOLDEN_APPLE,	// 黄金リンゴを食やさせるガイド
		WAIT_EAT_GOLDEN_APPLE,	// 黄金リンゴをたべる終了
		GUIDE_SKILL,		// スキルガイド
		END,
	}

	PartsButton playButton;			// プレイボタン
	PartsButton skillButton;		// スキルボタン
	PartsButton scoreButton;		// スコアボタン
	RecommendButton recommendButton;// おススメボタン
	AppleBox appleBox;				// リンゴボックス
	GoldenAppleBox goldenAppleBox;	// 金リンゴボックス

	/// <summary>
	/// Buttons are found by fixed names under uiRoot (BottomBtns with buttonPlay, buttonSkill and
	/// buttonScore, plus RecommendButton), and each must exist with its component. The glitter keys
	/// play and skill are the names later passed to PlayButtonGritter.
	/// </summary>
	void Awake() {
		uiRoot = SingletonBehaviour<HomeMain>.Instance.uiRoot;
		appleBox = SingletonBehaviour<HomeMain>.Instance.appleBox;
		goldenAppleBox = SingletonBehaviour<HomeMain>.Instance.goldenAppleBox;

		// ボタンの取得
		var bottomButtons = uiRoot.transform.FindChild("BottomBtns");
		var button = bottomButtons.FindChild("buttonPlay").gameObject;
		this.playButton = button.GetComponent<PartsButton>();
		
		button = bottomButtons.FindChild("buttonSkill").gameObject;
		this.skillButton = button.GetComponent<PartsButton>();
		button = bottomButtons.FindChild("buttonScore").gameObject;
		this.scoreButton = button.GetComponent<PartsButton>();

		//おススメボタン
		button = uiRoot.transform.FindChild("RecommendButton").gameObject;
		Debug.Log(button);
		this.recommendButton = button.GetComponent<RecommendButton>();

		//  チュートリアル用アニメーション
		UseTapDown();	// ボタンタップガイド
		UsePopUp();		// ポップアップ
		UseHandTap();	// タップガイド

		// ボタングリッター
		prefabButtonGlitters = new Dictionary<string, GameObject>();
		prefabButtonGlitters.Add("play", Resources.Load("prefab/tutorial/ButtonGlitter04") as GameObject);
		prefabButtonGlitters.Add("skill", Resources.Load("prefab/tutorial/ButtonGlitter05") as GameObject);
		buttonGlitters = new Dictionary<string, GameObject>();

        // *** kpi制御処理
        // アップルチュートリアル スタート
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation( this.gameObject, new string[]{"HomeTutorial", "Awake"} );
	}
	
	void Start () {
		AdjustStartState();
		ChangeState( (STATE)ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.homeState );
	}
	
	// 復帰する状態を調整
	void AdjustStartState() {
		// A saved waiting step resumes at the guide after it: WAIT_SAVE_APPLE becomes TREE_APPLE,
		// WAIT_END_HARVEST becomes EAT_APPLE, WAIT_EAT_APPLE becomes EAT_GOLDEN_APPLE and
		// WAIT_EAT_GOLDEN_APPLE becomes GUIDE_SKILL. This is written in memory only, so
		// ChangeState saves it only if AdjustState then changes it further.
		STATE state = (STATE)ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.homeState;

		switch( state ) {
		case STATE.WAIT_SAVE_APPLE:	// りんご移動完了まで待機
			state = STATE.TREE_APPLE;
			break;
		case STATE.WAIT_END_HARVEST:// 収穫終了まで待機
			state = STATE.EAT_APPLE;
			break;
		case STATE.WAIT_EAT_APPLE:		// リンゴをたべる終了
			state = STATE.EAT_GOLDEN_APPLE;
			break;
		case STATE.WAIT_EAT_GOLDEN_APPLE:// 黄金リンゴをたべる終了
			state = STATE.GUIDE_SKILL;
			break;
		default:
			break;
		}

		if( (int)state != ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.homeState ) {
			ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.homeState = (int)state;
		}
	}

    //=================================================
    // 汎用
    //=================================================

	void Update () {
		// The step is read from UserConfig rather than a field, so ChangeState writing homeState
		// is what switches the per-frame check. GUIDE_PLAY, GUIDE_SKILL and END have no check
		// here.
		STATE state = (STATE)ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.homeState;

		switch( state ) {
		case STATE.GAME_APPLE:
			UpdateGameApple();
			break;
		case STATE.TREE_APPLE:
			UpdateTreeApple();
			break;
		case STATE.WAIT_SAVE_APPLE:
			WaitSaveApple();
			break;
		case STATE.WAIT_END_HARVEST:// 収穫終了まで待機
			WaitEndHarvest();
			break;
		case STATE.EAT_APPLE:
			UpdateEatApple();
			break;
		case STATE.WAIT_EAT_APPLE:
			WaitEatApple();
			break;
		case STATE.EAT_GOLDEN_APPLE:
			UpdateEatGoldenApple();
			break;
		case STATE.WAIT_EAT_GOLDEN_APPLE:
			WaitEatGoldenApple();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// The requested step first passes through AdjustState. The adjusted step is the one that gets
	/// started and stored, and SaveTutorial runs only when the stored value actually differs.
	/// </summary>
	void ChangeState( STATE state ) {
		state = AdjustState( state );

		switch( state ) {
		case STATE.GUIDE_PLAY:	// プレイボタンガイド開始
			StartGuidPlay();
			break;
		case STATE.GAME_APPLE:	// ゲーム進行リンゴガイド開始
			StartGameApple();
			break;
		case STATE.TREE_APPLE:		// リンゴの木の案内を開始
			StartTreeApple();
			break;
		case STATE.EAT_APPLE:		// リンゴ食せガイド開始
			StartEatApple();
			break;
		case STATE.EAT_GOLDEN_APPLE:// 黄金リンゴ食せガイド開始
			StartEatGoldenApple();
			break;
		case STATE.GUIDE_SKILL:		// スキルボタンガイド開始
			StartGuidSkill();
			break;
		default:
			break;
		}

		if( ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.homeState != (int)state ) {
			ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.homeState = (int)state;
			ResourceSingletonBehavior<UserConfig>.Instance.SaveTutorial();
		}
	}
	
	// ステートを状況に応じて調整する
	STATE AdjustState( STATE state ) {
		switch( state ) {
		case STATE.GAME_APPLE:			// ゲーム進行リンゴガイド
			if( 0 >= ResourceSingletonBehavior<UserData>.Instance.Common.apple ) {
				state = AdjustState( STATE.TREE_APPLE );
			}
			break;
		case STATE.TREE_APPLE:			// リンゴの木の案内を開始
			if( 0 >= SingletonBehaviour<HomeMain>.Instance.appleTree.GetAppleCount() ) {
				state = AdjustState( STATE.EAT_APPLE );
			}
			break;
		case STATE.EAT_APPLE:			// リンゴ食せガイド開始
			if( 0 >= ResourceSingletonBehavior<UserData>.Instance.Common.apple ) {
				state = AdjustState( STATE.EAT_GOLDEN_APPLE );
			}
			break;
		case STATE.EAT_GOLDEN_APPLE:	// 黄金リンゴ食せガイド開始
			if( 0 >= ResourceSingletonBehavior<UserData>.Instance.Common.goldenApple ) {
				state = AdjustState( STATE.GUIDE_SKILL );
			}
			break;
		default:
			break;
		}
		
		return state;
	}
	
	// プレイガイド開始
	void StartGuidPlay() {
		
        // *** kpi制御処理
        // プレイガイド スタート
		ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial( this.gameObject, new string[]{"HomeTutorial", "StartGuidPlay"}, 1 );
		
		// コライダー制御
		this.recommendButton.boxCollider.enabled = false;//おススメボタンはさわれない
		// The play button's collider is left as it is. The other buttons and both apple boxes are
		// switched off for this step.
		this.skillButton.boxCollider.enabled = false;
		this.scoreButton.boxCollider.enabled = false;
		this.appleBox.boxCollider.enabled = false;
		this.goldenAppleBox.boxCollider.enabled = false;

		// ボタングリッター再生
		PlayButtonGritter("play", this.playButton.gameObject);
		
		// プレイボタンのガイドを出す
		Vector3 offset = new Vector3( 0, 20, 0 );
		PlayTapDown( "play:", this.playButton.transform.position, offset, true );
	}
	
	// ゲーム進行リンゴガイド
	void StartGameApple() {
		
        // *** kpi制御処理
        // ゲーム進行リンゴガイド スタート
		ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial( this.gameObject, new string[]{"HomeTutorial", "StartGameApple"}, 2 );
		
		// コライダー制御
		this.recommendButton.boxCollider.enabled = false;

		// Every collider here, play included, is off, so none of these buttons or boxes respond
		// while the popup shows. UpdateGameApple advances once the popup becomes inactive.
		this.playButton.boxCollider.enabled = false;
		this.skillButton.boxCollider.enabled = false;
		this.scoreButton.boxCollider.enabled = false;
		this.appleBox.boxCollider.enabled = false;
		this.goldenAppleBox.boxCollider.enabled = false;
		
		// テキスト表示
		Vector3 offset = new Vector3( 50, 160, 0 );
		PlayPopUp( appleBox.transform.position, offset, "助けてくれたおかげでリンゴがふえたよ", PartsPopUp.ARROW.RIGHT_BOTTOM, true, true );
	}
	
	// ゲーム進行リンゴガイド中
	void UpdateGameApple() {
		// ポップアップが消えたら
		if( false == popUp.gameObject.activeSelf ) {
			StopPopUp();
			// ステートを遷移
			ChangeState( STATE.TREE_APPLE );
		}
	}
	
	// リンゴの木リンゴ案内
	void StartTreeApple() {
		
        // *** kpi制御処理
        // リンゴの木リンゴ案内 スタート
		ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial( this.gameObject, new string[]{"HomeTutorial", "StartTreeApple"}, 3 );

		// コライダー制御
		this.recommendButton.boxCollider.enabled = false;
		this.playButton.boxCollider.enabled = false;
		this.skillButton.boxCollider.enabled = false;
		this.scoreButton.boxCollider.enabled = false;

		// リンゴの箱は触れない
		this.appleBox.boxCollider.enabled = false;
		// 黄金リンゴの箱は触れない
		this.goldenAppleBox.boxCollider.enabled = false;
		
		// テキスト表示
		Vector3 at = SingletonBehaviour<HomeMain>.Instance.appleTree.transform.position;
		Vector3 offset = new Vector3( -50, -150, 0 );
		PlayPopUp( at, offset, "ツリーをタップしてもリンゴがふえるよ！", PartsPopUp.ARROW.RIGHT_TOP, true, false );
		
		// 手タップ
		offset = new Vector3( 0, -120, 0 );
		// The hand guide is stored under the key tree, which UpdateTreeApple passes to
		// StopHandTap.
		PlayHandTap( "tree", at, offset, true );
		
		// タップアイコンを遅らせて表示
		PartsPopUp uiPopUp = popUp.GetComponent<PartsPopUp>();
		uiPopUp.TapIconDisabled();
	}
	
	// リンゴの木リンゴ案内中
	void UpdateTreeApple() {
		// ツリーをタップしたら
		if( SingletonBehaviour<HomeMain>.Instance.appleTree.GetAnimatorStateInfo().nameHash == Animator.StringToHash("Base Layer.appleTree_push") ) {
			StopHandTap("tree");
			StopPopUp();
			
			ChangeState( STATE.WAIT_SAVE_APPLE );
		}
	}
	
	// りんご移動完了まで待機
	void WaitSaveApple() {
		// リンゴ移動完了
		if( 0 >= SingletonBehaviour<HomeMain>.Instance.appleTree.GetAppleCount() ) {
			ChangeState( STATE.WAIT_END_HARVEST );
		}
	}
	
	// 収穫終了まで待機
	void WaitEndHarvest() {
		// リンゴ収穫完了
		int appleCount = SingletonBehaviour<HomeMain>.Instance.harvestAppleList.transform.childCount;
		
		// Counts the child objects of harvestAppleList, and the step ends when none remain. For
		// example, 3 children keep it waiting until all three are gone.
		if( 0 >= appleCount ) {
			ChangeState( STATE.EAT_APPLE );
		}
	}
	
	// リンゴ食せガイド開始
	void StartEatApple() {
		
        // *** kpi制御処理
        // リンゴごはんガイド スタート
		ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial( this.gameObject, new string[]{"HomeTutorial", "StartEatApple"}, 4 );
		
		// コライダー制御
		this.recommendButton.boxCollider.enabled = false;

		// The apple box stays locked here too; UpdateEatApple unlocks it only after the popup has
		// finished animating.
		this.playButton.boxCollider.enabled = false;
		this.skillButton.boxCollider.enabled = false;
		this.scoreButton.boxCollider.enabled = false;
		
		// リンゴの箱はまだ触れない
		this.appleBox.boxCollider.enabled = false;

		// 黄金リンゴの箱は触れない
		this.goldenAppleBox.boxCollider.enabled = false;

		// テキストボックス表示
		Vector3 at = SingletonBehaviour<HomeMain>.Instance.playerUnit.transform.position;
		Vector3 offset = new Vector3( -15f, 40f, 0 );
		PlayPopUp( at, offset, "さっそくたべさせてあげよう！", PartsPopUp.ARROW.LEFT_BOTTOM, true, false );
		
		// タップアイコンを遅らせて表示
		PartsPopUp uiPopUp = popUp.GetComponent<PartsPopUp>();
		uiPopUp.TapIconDisabled();
	}
	
	// リンゴ食せガイド中
	void UpdateEatApple() {
		
		// ポップアップ表示が終わったら箱を触れるようにする
		if( false == appleBox.boxCollider.enabled ) {
			// A disabled box collider means the box has not been armed yet. Once the popup
			// animation ends, the box is enabled only if nothing is held. The hand guide keyed eat
			// is then placed on the box with its eatApple animator bool set.
			PartsPopUp uiPopUp = popUp.GetComponent<PartsPopUp>();
			if( uiPopUp.IsAnimationEnd() ) {
				if( null == SingletonBehaviour<HomeMain>.Instance.applePicker.getPickedApple() ) {
					this.appleBox.boxCollider.enabled = true;
				}
				else {
					this.appleBox.boxCollider.enabled = false;
				}
				
				// 手タップ
				PlayHandTap( "eat", this.appleBox.transform.position, Vector3.zero, true );
                handTaps["eat"].GetComponent<Animator>().SetBool( "eatApple", true );
			}
		}
		// リンゴを持っている間はポップアップと手タップを消す
		else {
			// After arming, the popup and hand are hidden while an apple is held and shown again
			// when it is released. eatApple is set again on the hand's animator each time the hand
			// is reactivated.
			ApplePicker applePicker = SingletonBehaviour<HomeMain>.Instance.applePicker;
			if( applePicker.IsPicked() ) {
				// リンゴをもっている
				if( popUp.activeSelf ) {
					popUp.SetActive( false );
				}
				if( handTaps["eat"].activeSelf ) {
					handTaps["eat"].SetActive( false );
				}
			}
			else {
				if( popUp.activeSelf == false ) {
					popUp.SetActive( true );
				}
                // りんごを離してしまったら　手タップの状態をリセット
                if (handTaps["eat"].activeSelf == false)
                {
                    handTaps["eat"].SetActive(true);
                    handTaps["eat"].GetComponent<Animator>().SetBool("eatApple", true);
                }
			}
			
			// The step finishes once the player unit reports EAT. The box is locked again, and
			// WaitEatApple then waits for eating to end.
			if( SingletonBehaviour<HomeMain>.Instance.playerUnit.State == HomeChara.STATE.EAT ) {
				ChangeState( STATE.WAIT_EAT_APPLE );
				StopPopUp();
				StopHandTap("eat");
				
				// リンゴの箱は触れない
				this.appleBox.boxCollider.enabled = false;
			}
		}
	}
	
	// リンゴをたべる終了待ち
	void WaitEatApple() {
		// Fires on the first frame the player unit is no longer in EAT, which starts the golden
		// apple guide.
		if( SingletonBehaviour<HomeMain>.Instance.playerUnit.State != HomeChara.STATE.EAT ) {
			ChangeState( STATE.EAT_GOLDEN_APPLE );
		}
	}
	
	// 黄金リンゴ食せガイド開始
	void StartEatGoldenApple() {
		
        // *** kpi制御処理
        // 黄金リンゴガイド スタート
		ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial( this.gameObject, new string[]{"HomeTutorial", "StartEatGoldenApple"}, 5 );

		// コライダー制御
		this.recommendButton.boxCollider.enabled = false;

		// Mirrors the apple step with the golden box. UpdateEatGoldenApple arms that box later and
		// uses the eatGoldenApple bool on the same eat hand guide.
		this.playButton.boxCollider.enabled = false;
		this.skillButton.boxCollider.enabled = false;
		this.scoreButton.boxCollider.enabled = false;
		
		// リンゴの箱は触れない
		this.appleBox.boxCollider.enabled = false;

		// 黄金リンゴの箱はまだ触れない
		this.goldenAppleBox.boxCollider.enabled = false;

		// テキストボックス表示
		Vector3 at = SingletonBehaviour<HomeMain>.Instance.playerUnit.transform.position;
		Vector3 offset = new Vector3( -15f, 40f, 0 );
		PlayPopUp( at, offset, "黄金リンゴも\nあげてみよう！", PartsPopUp.ARROW.LEFT_BOTTOM, true, false );
		
		// タップアイコンを遅らせて表示
		PartsPopUp uiPopUp = popUp.GetComponent<PartsPopUp>();
		uiPopUp.TapIconDisabled();
	}
	
	// 黄金リンゴ食せガイド中
	void UpdateEatGoldenApple() {
		
		// ポップアップ表示が終わったら箱を触れるようにする
		if( false == goldenAppleBox.boxCollider.enabled ) {
			PartsPopUp uiPopUp = popUp.GetComponent<PartsPopUp>();
			if( uiPopUp.IsAnimationEnd() ) {
				if( null == SingletonBehaviour<HomeMain>.Instance.applePicker.getPickedApple() ) {
					this.goldenAppleBox.boxCollider.enabled = true;
				}
				else {
					this.goldenAppleBox.boxCollider.enabled = false;
				}
				
				// 手タップ
				PlayHandTap( "eat", this.goldenAppleBox.transform.position, Vector3.zero, true );
				handTaps["eat"].GetComponent<Animator>().SetBool("eatGoldenApple", true);
			}
		}
		// リンゴを持っている間はポップアップと手タップを消す
		else {
			ApplePicker applePicker = SingletonBehaviour<HomeMain>.Instance.applePicker;
			if( applePicker.IsPicked() ) {
				// リンゴをもっている
				if( popUp.activeSelf ) {
					popUp.SetActive( false );
				}
				if( handTaps["eat"].activeSelf ) {
					handTaps["eat"].SetActive( false );
				}
			}
			else {
				if( popUp.activeSelf == false ) {
					popUp.SetActive( true );
				}
                // りんごを離してしまったら　手タップの状態をリセット
                if (handTaps["eat"].activeSelf == false)
                {
                    handTaps["eat"].SetActive(true);
                    handTaps["eat"].GetComponent<Animator>().SetBool("eatGoldenApple", true);
                }
			}
			
			// Finishes like the apple step: it moves to WAIT_EAT_GOLDEN_APPLE, drops the guides
			// and relocks the golden box.
			if( SingletonBehaviour<HomeMain>.Instance.playerUnit.State == HomeChara.STATE.EAT ) {
				ChangeState( STATE.WAIT_EAT_GOLDEN_APPLE );
				StopPopUp();
				StopHandTap("eat");
				
				// 黄金リンゴの箱は触れない
				this.goldenAppleBox.boxCollider.enabled = false;
			}
		}
	}
	
	// スキルボタンガイド開始
	void StartGuidSkill() {
		// コライダー制御
		this.recommendButton.boxCollider.enabled = false;

		this.playButton.boxCollider.enabled = false;

		// The skill button is the only one of these colliders switched on, matching the glitter
		// and tap guide placed on it.
		this.skillButton.boxCollider.enabled = true;
		this.scoreButton.boxCollider.enabled = false;
		this.appleBox.boxCollider.enabled = false;
		this.goldenAppleBox.boxCollider.enabled = false;
		
		PlayButtonGritter("skill", this.skillButton.gameObject );
		
		// スキルボタンのガイドを出す
		Vector3 offset = new Vector3( 0, 20, 0 );

        // *** kpi制御処理
        // ごはん完了 スキルボタンガイド スタート
		ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial( this.gameObject, new string[]{"HomeTutorial", "StartGuidSkill"}, 6 );

		PlayTapDown( "skill", this.skillButton.transform.position, offset, true );
	}
	
	// 黄金リンゴをたべる終了待ち
	void WaitEatGoldenApple() {
		// When eating ends, this moves to GUIDE_SKILL, the last step that gets setup here.
		if( SingletonBehaviour<HomeMain>.Instance.playerUnit.State != HomeChara.STATE.EAT ) {
			ChangeState( STATE.GUIDE_SKILL );
		}
	}
}
