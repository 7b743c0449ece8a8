/*
 * A confirmation dialog that shows one of two messages and picks one of two Parameter URLs,
 * depending on isFenrovioGamesInfo. Accepting logs a kpi event and opens the URL; either choice
 * destroys the dialog.
 */
using UnityEngine;

public class InfoConfirmCtr : MonoBehaviour {

	public bool isFenrovioGamesInfo{	//他アプリ情報の場合はtrueにする
		get; set;
	}

	string url;
	GameObject label;
	// Use this for initialization
	void Awake () {
		label = GameObject.Find("subtitle/Label");
	}

	/// <summary>
	/// The flag is read here, so it must be set after instantiation and before this Start runs.
	/// </summary>
	void Start () {
		label.GetComponent<UILabel>().text = isFenrovioGamesInfo ? "他のたぷたぷの\nゲーム情報のページです。\n\nサイトにつなげて\n確認しますか？" : "ホシノソフトの他の\nゲーム情報のページです。\n\nサイトにつなげて\n確認しますか？";
		url = isFenrovioGamesInfo ? ResourceSingletonBehavior<Parameter>.Instance.appliRecommendURL : ResourceSingletonBehavior<Parameter>.Instance.informationURL; 
	}

	void Update () {
	
	}

	public void viewInformation () {
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation( this.gameObject, new string[]{"InfoConfirmCtr", "viewInformation"}, 1 );
		if (isFenrovioGamesInfo) {
			Debug.Log("AppliButton!!");
			Application.OpenURL(url);
		} else {
			Application.OpenURL(url);
		}
		Destroy(gameObject);
	}

	public void refuseInformation () {
		Destroy(gameObject);
	}


	public void ButtonSE () {
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay( "SE_009" );
	}
}
