/*
 * Moves a falling apple item and then collects it. Until the apple is cleared, Update applies
 * gravity scaled to 60 fps, clamps x to the stage width and stops the apple when the point under
 * it lies in a block. Once ifFeverClear or ifTouched is set, the first such frame adds to the
 * fever tallies. Every later frame calls RunClear, which flies the apple toward a fixed counter
 * position while spinning and shrinking it, then adds score and counts and destroys it. The pause
 * flag holds the apple for one frame only, because Update clears it at the end.
 */
using UnityEngine;

public class ItemAppleCtrl : ItemCtrl {
	protected const float DEFAULT_SPEED = 350f;
	public float speed{ get; set;}
	public static Vector3 gravityVec;
	public Vector3 moveVec;
	private GameMain gm;
	private bool ifFirstClear;

	public override void Awake() {
		gm = GameObject.Find("GameMain").GetComponent<GameMain>();
		ifFirstClear = true;
		speed = ItemAppleCtrl.DEFAULT_SPEED;
		type = ItemData.TYPE.APPLE;
		gravityVec = ResourceSingletonBehavior<Parameter>.Instance.gravityVec;
        // The radius is half the width of the child sprite's bounds.
        radius = transform.FindChild("Apple").gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		radius *= 0.5f;
		float vecX = Random.Range(ResourceSingletonBehavior<Parameter>.Instance.yRand[0], ResourceSingletonBehavior<Parameter>.Instance.yRand[1]);
		moveVec = new Vector3(vecX, ResourceSingletonBehavior<Parameter>.Instance.appleYvec,1f);
		pause = false;
	}

	public override void Start() {
	
	}

	public override void Update () {
		if(!pause){
			if(ifFeverClear || ifTouched){
				if(ifFirstClear) {
					if(type == ItemData.TYPE.APPLE){
						GameScore.instance.feverApple++;
						GameScore.instance.feverScore += ResourceSingletonBehavior<Parameter>.Instance.appleScore;
					}
					if(type == ItemData.TYPE.GOLDEN_APPLE){
						GameScore.instance.feverGoldenApple++;
					}
					ifFirstClear = false;
				}

                if (type == ItemData.TYPE.APPLE) {
                    // Plain and golden apples fly to different fixed target positions.
                    RunClear(new Vector3(-147.5f, 320.0f, transform.position.z));
                }
                if (type == ItemData.TYPE.GOLDEN_APPLE) {
                    RunClear(new Vector3(21.8f, 320.0f, transform.position.z));
                }
            }else{
				// At 30 fps the factor is 2, so both the gravity step and the movement step are
				// doubled to match 60 fps play.
				moveVec -= gravityVec * Time.deltaTime / (1f/60f);
		
				Vector3 moveVecLocal = moveVec * Time.deltaTime / (1f/60f);
				
				StageCtrl stageCtrl = SingletonBehaviour<GameMain>.Instance.stageCtrl;
				// This is half the stage width minus 5; for example, spriteSize.x 40 and blockMax
				// 8 give a limit of 155.
				float xLimit = 0.5f * stageCtrl.spriteSize.x * stageCtrl.blockMax - 5.0f;
				
				float checkX = transform.position.x + moveVecLocal.x;
				if(checkX < -xLimit){
					moveVecLocal.x = -xLimit - transform.position.x;
				}else if(checkX > xLimit){
					moveVecLocal.x = xLimit - transform.position.x;
				}
				
				// The check samples the point one radius below the apple after the move. Any
				// positive block type there stops the apple and zeroes its velocity, so gravity
				// builds it up again from rest.
				BlockData.TYPE blockType = SingletonBehaviour<GameMain>.Instance.stageCtrl.getBlockType(
					transform.position.x + moveVecLocal.x,
					transform.position.y + moveVecLocal.y - radius);
				if(0 < (int)blockType){
					moveVec = Vector3.zero;
				}else{
					transform.position += moveVecLocal;
				}
			}
		}
		pause = false;
	}

	void OnDisable() {
		// Turning the item off destroys its object.
		Destroy(this.gameObject);
		Destroy(this);
	}

	protected void RunClear(Vector3 target){
		Vector3 pos = transform.position;
		Vector3 vec = target - pos;

		float length = vec.magnitude;
		// The apple counts as collected when it is within one frame's travel of the target or
		// already above the target's y.
		if(length < speed * Time.deltaTime || transform.position.y > target.y){
			// 取得
			if(type == ItemData.TYPE.APPLE){
				GameScore.instance.score += ResourceSingletonBehavior<Parameter>.Instance.appleScore;

				// Outside fever the count goes through appleAdd; during or after fever it is
				// incremented directly.
				if(ifFevered || ifFeverClear) {
					GameScore.instance.apple++;
				}
				else {
					GameScore.instance.appleAdd(1);
				}
				

				// This reverses the tallies added on the first clear frame, so the fever counts
				// only cover apples still in flight.
				GameScore.instance.feverApple--;
				GameScore.instance.feverScore -= ResourceSingletonBehavior<Parameter>.Instance.appleScore;
				ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_001");// アップルゲット

				SingletonBehaviour<AppIconCtr>.Instance.Push();
			}
			if(type == ItemData.TYPE.GOLDEN_APPLE) {
                GameScore.instance.score += ResourceSingletonBehavior<Parameter>.Instance.appleScore;
				GameScore.instance.goldenApple++;
				GameScore.instance.feverGoldenApple--;
				ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_001");// アップルゲット
                Debug.Log("golden apple touch");
				SingletonBehaviour<GoldAppIconCtr>.Instance.Push();
			}
			Destroy(this.gameObject);
		}else{
			pos += speed * Time.deltaTime * vec.normalized;
			if (gm.ctrlModeCP == CTRLMODE.SCROLL) {
				// In scroll mode the scroll speed is added along the same direction.
				pos += GameParameter.instance.scrollSpeed * Time.deltaTime * vec.normalized;
			}
			transform.position = pos;

			transform.Rotate(new Vector3 (0, 0, 1) * Time.deltaTime * (-240 * 3));

			// The shrink rate grows with speed; at the default 350 it is about 0.26 per second.
			transform.localScale -= new Vector3(0.15f, 0.15f, 0) * Time.deltaTime * (speed / 200f);
		}
	}
}
