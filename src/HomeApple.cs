/*
 * An apple that, while in the HARVEST state, moves each frame toward its target box. On arrival it
 * adds holdCount to that box, plays a sound and destroys itself. Awake runs the overridable
 * Initialize first, so type and targetBox are set before holdCount is chosen from the type.
 * ChangeState fires the harvest animation, or hides the apple when it becomes bait.
 */
using UnityEngine;


// ホームのりんご
public class HomeApple : MonoBehaviour {
	
	public enum STATE {
		WAIT = 0,
		HARVEST_START,
		HARVEST,
		BAIT,
	}
	
	// りんごの状態
	public ItemData.TYPE type {	// 種類
		get; protected set;
	}
	public STATE state {	// 状態
		get; protected set;
	}
	public float speed {	// スピード
		get; set;
	}
	public int holdCount {	// 保持数
		get; set;
	}

	protected const float DEFAULT_SPEED = 2;
	protected Animator animator;	// アニメーター
	protected AppleBox targetBox;	// 目的の箱
	protected Vector3 initScale;	// 初期拡大率
	
	// 起動時に呼び出し
	void Awake () {
		Initialize();

		this.state = HomeApple.STATE.WAIT;
		this.speed = DEFAULT_SPEED;
		// A harvested apple adds 10 to its box, a golden one 1; apples picked from a box set their own.
		this.holdCount = ( this.type == ItemData.TYPE.GOLDEN_APPLE ) ? 1 : 10;
		
		animator = GetComponent<Animator>();
		
		initScale = transform.localScale;
	}
	
	// オーバーライド用
	protected virtual void Initialize() {
		this.type = ItemData.TYPE.APPLE;
		this.targetBox = SingletonBehaviour<HomeMain>.Instance.appleBox;
		
	}

	// 更新
	void Update () {
		switch( state ) {
		case STATE.HARVEST:
			RunHarvest();
			break;
		}
	}

	// 状態が変化した
	public void ChangeState( STATE nextState ) {
		switch( nextState ) {
		case STATE.HARVEST_START:	// 収穫開始
			animator.SetTrigger( "harvest" );
			break;
			
		case STATE.BAIT:
			this.gameObject.SetActive( false );
			break;
			
		default:
			break;
		}
		
		state = nextState;
	}
	
	// 収穫中の移動
	protected void RunHarvest() {
		Vector3 from = transform.position;
		Vector3 to = targetBox.GetBoxPosition();
		Vector3 direction = to - from;
		float len = direction.magnitude;
		// The flight ends when the box is nearer than one frame's step. At speed 2 and deltaTime
		// 0.02 the step is 0.04, so a distance of 0.03 ends it instead of overshooting.
		if( len < speed * Time.deltaTime ) {
			EndHarvest();
		}
		else {
			from += speed * Time.deltaTime * direction.normalized;
			transform.position = from;
		}
	}

	// 収穫終了
	protected void EndHarvest() {
		this.speed = DEFAULT_SPEED;
		
		targetBox.AddApple( holdCount );
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay( "SE_001" );
		Destroy( this.gameObject );
	}
}
