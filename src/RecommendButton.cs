/*
 * On press-down it plays the push animation and the tap sound. It then instantiates the
 * InfoConfirmWin prefab from Resources at the origin and copies its serialized isFenrovioGamesInfo
 * flag onto the new window's InfoConfirmCtr.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityBaseSystem;
using MPAcceleratorSystem;
using CalenderParameter;
using UserDataClass;

public class RecommendButton : MonoBehaviour {
	public Animator animator;
	public BoxCollider boxCollider;

	/// <summary>
	/// 運営元の情報かどうかです
	/// </summary>
	[SerializeField]
	private bool isFenrovioGamesInfo;

	private void Awake() {
		// Overwrites any inspector-assigned values with the components on this object.
		animator = GetComponent<Animator>();
		boxCollider = GetComponent<BoxCollider>();
	}
	
	private void OnPress(bool isDown) {
		if (isDown == true) {
			animator.SetTrigger("push");
			ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_009");

			displayConfirmation();
		}
	}
	
	private void displayConfirmation() {
		// Load returns null if nothing exists at this Resources path, and the following
		// Instantiate would then fail.
		GameObject infoPrefab = Resources.Load("prefab/InfoConfirmWin") as GameObject;
		infoPrefab = Instantiate(infoPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		
		// 運営元の情報かどうか
		infoPrefab.GetComponent<InfoConfirmCtr>().isFenrovioGamesInfo = isFenrovioGamesInfo;
	}
}
