/*
 * Base for home characters that idle on a randomly chosen animation trigger and eat apples handed
 * to them. Subclasses fill triggerList in Initialize, which Awake calls before entering WAIT. Each
 * frame the SpriteRenderer's current sprite is copied into the UI2DSprite. Eating runs a number of
 * animation loops that OnAnimationEnd counts down. At zero the apple is destroyed and the
 * character returns to WAIT, which picks a new idle trigger.
 */
using UnityEngine;
using System.Collections.Generic;

// ホームのキャラの抽象クラス
public abstract class HomeChara : MonoBehaviour {
	
	public enum STATE {
		NONE = 0,
		WAIT,
		EAT,
	}
	public const int EAT_LOOP_MAX = 3;
		
	public STATE state {	// 状態
		get; protected set;
	}
	
	protected Animator animator;					// アニメーター
	protected UI2DSprite ui2DSprite;				// UIスプライト
	protected SpriteRenderer spriteRenderer;		// 描画用スプライト
	protected List<string> triggerList;				// ランダム抽選用のトリガー一覧
	protected int eatLoopCount;						// 食す終了するまでのループ数
	protected HomeApple eatApple;					// 食すりんご

	protected abstract void Initialize();	// 初期化

	// 起動時に呼び出し
	void Awake () {
		Initialize();

		animator = GetComponent<Animator>();
		ui2DSprite = GetComponent<UI2DSprite>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		
		ChangeState( STATE.WAIT );
	}
	
	// 最初に一回だけ呼び出し
	void Start () {
		ui2DSprite.nextSprite = spriteRenderer.sprite;
	}
	
	// 毎フレーム呼び出し
	void Update () {
		ui2DSprite.nextSprite = spriteRenderer.sprite;
	}

	// 状態が変化した
	protected void ChangeState( STATE nextState, HomeApple apple = null ) {
		switch( nextState ) {
		case STATE.WAIT:	// 待ち状態に移行
			RandomAnimation();
			break;
 
		case STATE.EAT:
			bool isFirst = true;
			// When an apple arrives during EAT, the old apple is destroyed. If both are the same
			// type, the loop count is raised to at least EAT_LOOP_MAX-1 (for example 1 becomes 2)
			// and no new trigger fires. If the types differ, the count restarts at EAT_LOOP_MAX
			// with the other animation.
			if( state == nextState ) {
				HomeApple preApple = this.eatApple;
				if( preApple ) {
					// 同じ種類のリンゴを食している最中だったらループ数を増やす
					if( preApple.type == apple.type ) {
						eatLoopCount = Mathf.Max( HomeChara.EAT_LOOP_MAX-1, eatLoopCount );
						isFirst = false;
					}
					Destroy(preApple.gameObject);
				}
			}
			
			eatApple = apple;
			eatApple.transform.parent = this.transform;
			eatApple.ChangeState( HomeApple.STATE.BAIT );
			
			if( isFirst ) {
				eatLoopCount = HomeChara.EAT_LOOP_MAX;

				if( eatApple.type == ItemData.TYPE.GOLDEN_APPLE ) {
					
                    // *** kpi制御処理
                    // 黄金リンゴを食してる最中...！
		        	ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation( this.gameObject, new string[]{"HomeChara", "ChangeState"}, 1, "eatGolden" );

					animator.SetTrigger( "eatGolden" );
				}
				else {
					
                    // *** kpi制御処理
                    // リンゴを食してる最中...！
		        	ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation( this.gameObject, new string[]{"HomeChara", "ChangeState"}, 1, "eat" );

					animator.SetTrigger( "eat" );
				}
			}
			
			break;
		default:
			break;
		}
		
		state = nextState;
	}
	
	// りんごを食される
	public void Eat( HomeApple apple ) {
		if( apple ) {
			ChangeState( STATE.EAT, apple );
		}
	}
	
	// 押しこまれた
	public virtual void PressDown() {
		animator.SetTrigger( "push" );
	}

	// ランダムでアニメーション
	protected virtual void RandomAnimation() {
		// triggerList must not be empty. The modulo maps the wide range to an index: with 4
		// triggers, values 0 to 39999 give 0 to 3.
		int num = Random.Range( 0, triggerList.Count*10000 );
		num %= triggerList.Count;
		animator.SetTrigger( triggerList[num] );
	}
	
	// アニメーション終了時のコールバック
	void OnAnimationEnd() {
		if( state == STATE.EAT ) {
			// Each finished animation in EAT counts one loop. From a fresh count of 3, the third
			// end destroys the apple and goes back to WAIT.
			eatLoopCount--;
			if( eatLoopCount <= 0 ) {
				if( eatApple ) {
					Destroy( eatApple.gameObject );
					eatApple = null;
				}
				ChangeState( STATE.WAIT );
			}
		}
	}
}
