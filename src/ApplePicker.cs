/*
 * Makes this object follow the pointer, carrying at most one apple at a time. Pick stores the
 * apple, raises its widget depth and turns off both boxes' colliders. Each frame Update moves this
 * object to the pointer's world position and releases the apple when the mouse button goes up or
 * the pointer leaves the padded viewport. The trigger callbacks record whether this object
 * overlaps the player unit, and that flag decides whether a released apple is fed to the unit or
 * sent back into its harvest state.
 */
using UnityEngine;

public class ApplePicker : MonoBehaviour {
	/// <summary>
	/// The range runs 0.05 past each edge, so the pointer must be clearly off screen before the
	/// apple is dropped; for example, a viewport x of 1.06 releases it but 1.03 does not.
	/// </summary>
	protected const float VIEWPORT_MIN = -0.05f;
	protected const float VIEWPORT_MAX = 1.05f;
	public int depth;
	private HomeApple pickedApple;
	private bool onPlayerUnit;
	private AppleBox appleBox;
	private GoldenAppleBox goldenAppleBox;

	void Start() {
		appleBox = SingletonBehaviour<HomeMain>.Instance.appleBox;
		goldenAppleBox = SingletonBehaviour<HomeMain>.Instance.goldenAppleBox;
	}

	void Update()
	{
		// The boxes accept input again only when nothing is held and the home tutorial has reached
		// END.
		if (ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.homeState >= (int)HomeTutorial.STATE.END && pickedApple == null)
		{
			appleBox.boxCollider.enabled = true;
			goldenAppleBox.boxCollider.enabled = true;
		}

		if(Input.GetMouseButtonUp( 0 )){
			Release();
		}
		
		Vector3 viewportPos = SingletonBehaviour<HomeMain>.Instance.uiRootCamera.ScreenToViewportPoint(Input.mousePosition);
		if(viewportPos.x < VIEWPORT_MIN || viewportPos.x > VIEWPORT_MAX || viewportPos.y < VIEWPORT_MIN || viewportPos.y > VIEWPORT_MAX){
			Release();
		}
		
		Vector3 worldPos = SingletonBehaviour<HomeMain>.Instance.uiRootCamera.ScreenToWorldPoint(Input.mousePosition);
		transform.position = worldPos;
	}

	public void Pick(HomeApple apple){
		// A Pick made while an apple is already held is ignored, and the first apple stays held.
		if(pickedApple == null){
			UIWidget widget = apple.GetComponent<UIWidget>();
			widget.depth = depth;
			pickedApple = apple;

			appleBox.boxCollider.enabled = false;
			goldenAppleBox.boxCollider.enabled = false;
		}
	}

	public bool IsPicked(){
		return pickedApple != null ? true : false;
	}

	private void Release() {
		// This is Unity's object test, which is false when nothing is held and also when the held
		// apple's object has been destroyed.
		if(pickedApple){
			if(onPlayerUnit){
				SingletonBehaviour<HomeMain>.Instance.playerUnit.EatBait(pickedApple);
				pickedApple = null;
			}else{
				pickedApple.ChangeState(HomeApple.STATE.HARVEST);
				pickedApple.speed = 5.0f;
				pickedApple.transform.parent = SingletonBehaviour<HomeMain>.Instance.uiRoot.transform;
				pickedApple = null;
			}
		}
	}
	

	void OnTriggerEnter(Collider collider)
	{
		// The match is by object name, so any collider whose name equals the player unit's name
		// sets the flag.
		if (collider.name == SingletonBehaviour<HomeMain>.Instance.playerUnit.name)
		{
			onPlayerUnit = true;
		}
	}

	void OnTriggerExit(Collider collider)
	{
		if (onPlayerUnit && collider.name == SingletonBehaviour<HomeMain>.Instance.playerUnit.name)
		{
			onPlayerUnit = false;
		}
	}

	public HomeApple getPickedApple() {
		return pickedApple;
	}
}
