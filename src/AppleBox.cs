/*
 * Keeps a count of apples in a home box, shows it on a child label and swaps the box sprite
 * between full and empty. Pressing the box spawns an apple under the picker that carries up to
 * pickedMax apples. AddApple puts apples back. Initialize loads the saved count and the prefab,
 * and subclasses override it for other apple kinds.
 */
using UnityEngine;

// ホームのリンゴボックス
public class AppleBox : MonoBehaviour {

	public BoxCollider boxCollider {
		get; protected set;
	}

	public int count {
		get; set;
	}										// 所持しているりんご数

	public GameObject prefab {
		get; protected set;
	}								// 生成するプレハブ
	
	protected Animator animator;			// アニメーター
	protected UILabel uiLabel;				// 表示ラベル
	protected UISprite uiSprite;			// 表示画像
	protected int pickedMax;				// つかんでいる時の表示上の最大数
	protected string fillSpriteName;		// 　りんごが入っている状態のスプライト名
	protected string emptySpriteName = "kago";		// 　りんごが入っていない状態のスプライト名
	protected bool isFill;					//　りんごが入っているかどうか
	
	/// <summary>
	/// Needs child objects named Label and Box that carry a UILabel and a UISprite.
	/// </summary>
	void Awake () {
		animator = GetComponent<Animator>();
		boxCollider = GetComponent<BoxCollider>();
		
		GameObject target = transform.FindChild("Label").gameObject;
		uiLabel = target.GetComponent<UILabel>();
		target = transform.FindChild("Box").gameObject;
		uiSprite = target.GetComponent<UISprite>();
	}
	
	virtual public void Initialize() {
		// 初期りんご数の設定
		this.count = ResourceSingletonBehavior<UserData>.Instance.Common.apple;
		this.prefab = SingletonBehaviour<HomeMain>.Instance.prefabApple;
		
		this.emptySpriteName = "kago";
		this.fillSpriteName = "kago_apple";
		this.pickedMax = 10;
	}
	
	// 最初に一回だけ呼び出し
	void Start () {
		uiLabel.text = count.ToString();
	}
	
	// 毎フレーム呼び出し
	void Update () {
		// The sprite changes only when the fill state flips. For example, count going from 1 to 0
		// sets emptySpriteName once, not every frame.
		bool isFill = (0 < count);
		if( this.isFill != isFill ) {
			if( isFill ) {
				uiSprite.spriteName = fillSpriteName;
			}
			else {
				uiSprite.spriteName = emptySpriteName;
			}
			
			this.isFill = isFill;
		}
		uiLabel.text = this.count.ToString();
	}
	
	// SendMessageでの呼び出し
	void OnPress( bool isDown ) {
		if( isDown ) {
			animator.SetTrigger( "push" );
			if( 0 < count ) {
				ApplePicker applePicker = SingletonBehaviour<HomeMain>.Instance.applePicker;
				HomeApple harvestApple = NGUITools.AddChild( applePicker.gameObject, prefab ).GetComponent<HomeApple>();
				
				applePicker.Pick( harvestApple );
				
				// The picked apple takes at most pickedMax. With 25 apples it holds 10 and 15 stay
				// in the box; with 3 it holds 3 and the box drops to 0.
				int count = Mathf.Min( pickedMax, this.count );
				
				harvestApple.holdCount = count;
				this.count -= count;
			}
		}
	}
	
	// りんごが増えた
	public void AddApple( int addCount ) {
		count += addCount;
		animator.SetTrigger( "push" );
	}
	
	// ボックスの座標を取得
	public Vector3 GetBoxPosition() {
		return uiSprite.transform.position;
	}
}
