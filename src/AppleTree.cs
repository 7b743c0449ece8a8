/// <summary>
/// Grows apples on the tree from real elapsed time and plays out their harvest. Start reads the
/// saved apple list and last tick from UserData, adds one apple per elapsed POP_TIME up to the
/// number of PopList slots, saves, and spawns one apple object per saved entry under AppleList.
/// OnAnimationAppleRelease queues those objects in random order and sets isAppleHarvest. Update
/// then hands one to HomeMain's harvestAppleList every HARVEST_INTERVAL seconds. Once AppleList is
/// empty, Update credits the stock, clears the saved list and saves.
/// </summary>
public class AppleTree : UnityEngine.MonoBehaviour
{

	/// <summary>
	/// Regrow period in DateTime ticks (100 ns each): 108,000,000,000 ticks is 3 hours per apple.
	/// </summary>
	public const long POP_TIME = 108000000000L;
	public bool isAppleHarvest { get; private set; }
	/// <summary>
	/// Golden chance in percent: Start compares a 0 to 9999 roll with this times 100, so 1 gives a
	/// 1 in 100 chance per new apple.
	/// </summary>
	public const int GOLDEN_APPLE_RATIO = 1;
	private const float HARVEST_INTERVAL = 0.03f;
	private const int INIT_APPLE_COUNT = 5;
	private UnityEngine.Animator animator;
	private UnityEngine.Transform popList;
	private UnityEngine.GameObject appleList;
	/// <summary>
	/// Starts at zero, so the first queued apple leaves on the first harvesting Update.
	/// </summary>
	private float harvestIntervalTimer;
	private System.Collections.Generic.Queue<HomeApple> harvestQueue;

	private void Awake(){
		isAppleHarvest = false;
		this.animator = GetComponent<UnityEngine.Animator>();
		this.popList = transform.FindChild("PopList");
		this.appleList = transform.FindChild("AppleList").gameObject;
		this.harvestQueue = new System.Collections.Generic.Queue<HomeApple>();
	}

	private void Start(){

		System.Collections.Generic.List<int> treeAppleList = ResourceSingletonBehavior<UserData>.Instance.Common.treeAppleList;
		long lastTime = ResourceSingletonBehavior<UserData>.Instance.Common.treeUpdateTime;
		long nowTime = System.DateTime.UtcNow.Ticks;
		// A tick of zero or less means no tree has been saved yet, so the list is topped up to
		// INIT_APPLE_COUNT apples and the clock starts now.
		if(lastTime <= 0L){
			if(treeAppleList.Count < INIT_APPLE_COUNT){
				int count = INIT_APPLE_COUNT - treeAppleList.Count;
				for(int i = 0 ; i < count ; ++i){
					treeAppleList.Add((int)ItemData.TYPE.APPLE);
				}
			}
			ResourceSingletonBehavior<UserData>.Instance.Common.treeUpdateTime = nowTime;
			ResourceSingletonBehavior<UserData>.Instance.SaveCommon();
		}
		else{
			long elapsedTime = nowTime - lastTime;
			if (POP_TIME <= elapsedTime) {
				// New apples are capped by free slots; for example, 8 slots, 5 apples and 10 hours
				// elapsed gives min(3, 3) = 3.
				int popCount = UnityEngine.Mathf.Min(this.popList.childCount - treeAppleList.Count, (int)(elapsedTime / POP_TIME));
				// Only one golden apple can be on the tree: once one exists or is rolled, the rest
				// of this batch are plain.
				bool goldenHit = treeAppleList.Contains(((int)ItemData.TYPE.GOLDEN_APPLE));
				for (int i = 0; i < popCount; ++i) {
					int appleType = (int)ItemData.TYPE.APPLE;
					if(false == goldenHit) {
						int randomValue = UnityEngine.Random.Range(0, 10000);
						if (randomValue < GOLDEN_APPLE_RATIO * 100) {
							appleType = (int)ItemData.TYPE.GOLDEN_APPLE;
							goldenHit = true;
						}
					}
					treeAppleList.Add(appleType);
				}
				// If slots remain, the clock moves forward by whole periods only, so the leftover
				// time counts toward the next apple: with 7.5 hours elapsed and 2 apples added, it
				// becomes last plus 6 hours. A full tree takes the current time instead.
				if (treeAppleList.Count < this.popList.childCount) {
					nowTime = lastTime + POP_TIME * popCount;
				}
				ResourceSingletonBehavior<UserData>.Instance.Common.treeUpdateTime = nowTime;
				ResourceSingletonBehavior<UserData>.Instance.SaveCommon();
			}
			else if(elapsedTime < 0L){//time warp
				ResourceSingletonBehavior<UserData>.Instance.Common.treeAppleList.Clear();
				ResourceSingletonBehavior<UserData>.Instance.Common.treeUpdateTime = nowTime;
				ResourceSingletonBehavior<UserData>.Instance.SaveCommon();
			}
		}

		UnityEngine.Vector3 uiScale = SingletonBehaviour<HomeMain>.Instance.uiRoot.transform.localScale;
		// Apple i goes to PopList child i, is scaled by the UI root scale and is parented to
		// AppleList, whose child count Update and GetAppleCount read.
		for(int idx = 0 ; idx < treeAppleList.Count ; ++idx){
			UnityEngine.Transform childTransform = popList.GetChild(idx);
			if(childTransform){
				UnityEngine.GameObject tempGameObject = null;
				switch((ItemData.TYPE)treeAppleList[idx]){
					case ItemData.TYPE.APPLE:		tempGameObject = UnityEngine.Object.Instantiate(SingletonBehaviour<HomeMain>.Instance.prefabApple,childTransform.position,childTransform.rotation)as UnityEngine.GameObject;break;
					case ItemData.TYPE.GOLDEN_APPLE:tempGameObject = UnityEngine.Object.Instantiate(SingletonBehaviour<HomeMain>.Instance.prefabGoldenApple,childTransform.position,childTransform.rotation)as UnityEngine.GameObject;break;
					default:break;
				}
				tempGameObject.transform.localScale = UnityEngine.Vector3.Scale(tempGameObject.transform.localScale,uiScale);
				tempGameObject.transform.parent = appleList.transform;
			}
		}
	}

	private void Update(){

		if(isAppleHarvest){
			if(0 < harvestQueue.Count){
				harvestIntervalTimer -= UnityEngine.Time.deltaTime;
				if(harvestIntervalTimer <= 0.0f){
					HomeApple tempApple = harvestQueue.Dequeue();
					tempApple.ChangeState(HomeApple.STATE.HARVEST_START);
					tempApple.transform.parent = SingletonBehaviour<HomeMain>.Instance.harvestAppleList.transform;
					harvestIntervalTimer = HARVEST_INTERVAL;
				}
			}
			// Every spawned apple has left AppleList, so the harvest is over: each plain apple
			// adds 10 to the stock and each golden one adds 1.
			if(0 >= appleList.transform.childCount){
				UserData.UserCommon common = ResourceSingletonBehavior<UserData>.Instance.Common;
				foreach(int appleType in common.treeAppleList){
					switch((ItemData.TYPE)appleType){
					case ItemData.TYPE.APPLE:		common.apple += 10;break;
					case ItemData.TYPE.GOLDEN_APPLE:common.goldenApple++;break;
					default:break;
					}
				}
				int count = common.treeAppleList.Count;
				// Only a full tree gets a fresh tick, because Start does not count time while
				// every slot is filled; a partly filled tree keeps its saved progress.
				if(count >= popList.childCount){
					ResourceSingletonBehavior<UserData>.Instance.Common.treeUpdateTime = System.DateTime.UtcNow.Ticks;
				}
				ResourceSingletonBehavior<UserData>.Instance.Common.treeAppleList.Clear();
				ResourceSingletonBehavior<UserData>.Instance.SaveCommon();
				isAppleHarvest = false;
			}
		}
	}
	private void OnPress(bool isDown){
		if(isDown){
			animator.SetTrigger("push");
			ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_006");
			ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject,new string[]{"AppleTree","OnPress"});
			ResourceSingletonBehavior<S3Manager>.Instance.kpiHistoryPushMessage(new string[]{"AppleTree","OnPress"});
			ResourceSingletonBehavior<FelloManager>.Instance.push(System.DateTime.UtcNow,ResourceSingletonBehavior<Parameter>.Instance.pushAddSecond,ResourceSingletonBehavior<Parameter>.Instance.pushText);
		}
	}
	private void OnAnimationAppleRelease(){
		int count = ResourceSingletonBehavior<UserData>.Instance.Common.treeAppleList.Count;
		// Ignored during a harvest or when the saved list is empty; the local list shadows the
		// field, and this.appleList is the AppleList object.
		if(false == isAppleHarvest && 0 < count){
			System.Collections.Generic.List<HomeApple> appleList = new System.Collections.Generic.List<HomeApple>();
			for(int idx = 0 ; idx < this.appleList.transform.childCount ; ++idx){
				HomeApple tempApple = this.appleList.transform.GetChild(idx).GetComponent<HomeApple>();
				if(tempApple){
					appleList.Add(tempApple);
				}
			}
			// Random picks without replacement, so apples leave the tree in shuffled order.
			while(0 < appleList.Count){
				int randomValue = UnityEngine.Random.Range(0,appleList.Count);
				harvestQueue.Enqueue(appleList[randomValue]);
				appleList.RemoveAt(randomValue);
			}
			isAppleHarvest = true;
		}
	}

	/// <summary>
	/// Counts the spawned apple objects, not the saved list, so it drops during a harvest.
	/// </summary>
	public int GetAppleCount(){
		return appleList.transform.childCount;
	}
	public UnityEngine.AnimatorStateInfo GetAnimatorStateInfo(){
		return animator.GetCurrentAnimatorStateInfo(0);
	}
}
