/*
 * On press-down it plays the push animation and the tap sound, records a KPI event, and passes the
 * recommended-app URL held in Parameter to Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityBaseSystem;
using MPAcceleratorSystem;
using CalenderParameter;
using UserDataClass;

/// <summary>
/// 応募ボタン
/// </summary>
public class PostButton : MonoBehaviour {
	private Animator animator = null;
	private void Awake() {
		animator = GetComponent<Animator>();
	}
	
	/// <summary>
	/// 押下時処理
	/// </summary>
	/// <param name="isDown">If set to <c>true</c> is down.</param>
	private void OnPress(bool isDown) {
		if (isDown == true) {
			animator.SetTrigger("push");
			ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_009");
			
			viewInformation();
		}
	}

	private void viewInformation() {

		#region s3処理			
		// The KPI entry names this runtime type and viewInformation, with a null button name.
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject, new string[] { GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name }, 1, null);
		#endregion
		
		Debug.Log("AppliButton!!");
		string url =  ResourceSingletonBehavior<Parameter>.Instance.appliRecommendURL;
		Application.OpenURL(url);

	}
}
