/*
 * Drives the hero-naming screen. Start looks up its buttons and labels by name and sets their
 * first visibility. InputString opens the on-screen keyboard and sets text_flg, and Update polls
 * until the keyboard is done, then calls CheckString to check the length and characters and show
 * OK and retry. okNameButton writes the name to character 1 and saves it, and retryButton restores
 * the stored name. Update also removes the name button and textSet every frame once character 1's
 * name differs from hamOriginName.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class InputName : SingletonBehaviour<InputName> {

		/// <summary>
		/// Input over 6 characters is rejected; exactly 6 passes this check.
		/// </summary>
		private const int MAX_LENGTH = 6;

		private TouchScreenKeyboard keyboard;

		/// <summary>
		/// 戻るボタン
		/// </summary>
		private GameObject backBtn;

		/// <summary>
		/// OKボタン
		/// </summary>
		private GameObject okBtn;

		/// <summary>
		/// もう一度ボタン
		/// </summary>
		private GameObject tryBtn;

		/// <summary>
		/// 名前入力ボタン
		/// </summary>
		private GameObject clickBtn;

		/// <summary>
		/// 決定したときのへんか直らないよ・・ボタン
		/// </summary>
		private GameObject endBtn;

		/// <summary>
		/// フキダシ
		/// </summary>
		private GameObject windowBox;

		/// <summary>
		///  「決めた名前の確認」「直そうとしたら名前が変わらないよ」
		/// </summary>
		private GameObject textSet;
		private UILabel fixText;
		private UILabel checkText;

		/// <summary>
		/// エラーテキスト
		/// </summary>
		private UILabel errarText;

		/// <summary>
		/// TextField用の文字列
		/// </summary>
		private string tmpName;

		/// <summary>
		/// ラベル情報
		/// </summary>
		private GameObject charaLabel; //UILabel対象

		private UILabel label; //ヒーローの名前表示

		/// <summary>
		/// テキスト入力しているCheck用のフラグ
		/// </summary>
		private bool text_flg;

		/// <summary>
		/// テキストの正規表現チェック
		/// </summary>
		private Regex regex;


		/// <summary>
		/// The retry button is centred while typing. After valid input it moves left, with OK on
		/// the right.
		/// </summary>
		private Vector3 leftPos = new Vector3 (-123f,210f,0f);
		private Vector3 centerPos = new Vector3(0f,210f,0f);
		private Vector3 rightPos = new Vector3(123f,210f,0f);

		public UIRoot uiRoot { get; private set;}

		/// <summary>
		/// Requires one or more characters between '!' and '龠' in code order, so empty input and
		/// spaces fail.
		/// </summary>
		string checkstring = "^[!-龠]+$";

		void Awake()
		{
				// A duplicate instance destroys its own object and skips setup, leaving uiRoot
				// unset on it.
				if (this != SingletonBehaviour<InputName>.Instance) {
						Destroy (gameObject);
						return;
				}
				// A scene object named "UI Root" must exist, or GetComponent is called on null and
				// throws.
				GameObject rootGo = GameObject.Find("UI Root");
				uiRoot = rootGo.GetComponent<UIRoot> ();
				ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation ( gameObject, new string[]{"InputName" , "Awake"}, 1, null);

		}
		// Use this for initialization
		void Start () {

				// GameObject.Find sees only active objects, so all of these must be active here.
				// Most are deactivated just below, after lookup.
				backBtn = GameObject.Find("back_btn");
				okBtn = GameObject.Find ("ok_btn");
				tryBtn = GameObject.Find ("try_btn");
				clickBtn = GameObject.Find ("name_btn");
				endBtn = GameObject.Find ("end_btn");
				textSet = GameObject.Find ("textSet");
				fixText = GameObject.Find ("fixText").GetComponent<UILabel>();
				checkText = GameObject.Find ("checkText").GetComponent<UILabel>();

				errarText = GameObject.Find ("errarText").GetComponent<UILabel>();
				windowBox = GameObject.Find ("window_box");

				//ボタンの初期表示
				backBtn.SetActive (true);
				okBtn.SetActive (false);
				tryBtn.SetActive (false);
				endBtn.SetActive (false);
				textSet.gameObject.SetActive(true);
				fixText.gameObject.SetActive(false);
				checkText.gameObject.SetActive(false);
				errarText.gameObject.SetActive (false);
				text_flg = false;

				//正規表現のEx演算
				regex = new Regex (checkstring); 

				//ラベル設定
				charaLabel = GameObject.Find ("charaLabel");
				// label stays null if charaLabel is absent, yet CheckString, okNameButton and
				// retryButton use it without a check.
				if (charaLabel != null) {
					
						label = charaLabel.GetComponent ("UILabel") as UILabel;

						label.text = ResourceSingletonBehavior<UserData>.Instance.GetUserChara(1).name;
			
				}

		}

		// Update is called once per frame
		void Update () {

				// キーボードの終了
				if (text_flg && keyboard.done) {
						// keyboard is only assigned in InputString, which also sets text_flg.
						// Testing the flag first keeps Update from reading a null keyboard.
						CheckString ();
				}

				// This runs every frame, so saving a name different from hamOriginName in
				// okNameButton removes these objects on the next frame.
				if (ResourceSingletonBehavior<UserData>.Instance.GetUserChara(1).name.ToString () != ResourceSingletonBehavior<Parameter>.Instance.hamOriginName) {

						 
						Destroy (clickBtn);
						Destroy (textSet);
				}


		}

		//キーボード入力画面
		public void InputString()
		{
				ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation ( gameObject, new string[]{"InputName" , "InputString"}, 1, null);

				//キーボード出力
				keyboard = TouchScreenKeyboard.Open (tmpName, TouchScreenKeyboardType.Default);
				// Setting the flag starts Update polling keyboard.done.
				text_flg = true;

				//ボタン初期表示
				backBtn.SetActive (false);
				okBtn.SetActive (false);
				tryBtn.SetActive (true);
				tryBtn.transform.localPosition = centerPos;

				//テキスト表示
				fixText.gameObject.SetActive(false);
				checkText.gameObject.SetActive(false);



		}

		//文字列
		private void CheckString()
		{
				
				//6文字以上のとき
				if (keyboard.text.Length > MAX_LENGTH) {
						okBtn.SetActive (false);
						errarText.gameObject.SetActive (true);
						errarText.text = "6文字以上だよ\nもう一度入力してね";

						// Reopening the keyboard sets text_flg again, so the next finished input
						// is checked as well.
						InputString ();


						return;

				}



				//正規表現との比較
				if (regex.IsMatch (keyboard.text.ToString ())) {


						//診察名前の表示
						label.text = keyboard.text.ToString ();



						// Clearing the flag stops Update from calling CheckString again for this
						// finished input.
						text_flg = false;
						backBtn.SetActive (false);

						okBtn.SetActive (true);
						okBtn.transform.localPosition = rightPos;

						tryBtn.SetActive (true);
						tryBtn.transform.localPosition = leftPos;

						fixText.gameObject.SetActive(false);
						checkText.gameObject.SetActive(true);

						errarText.gameObject.SetActive (false);


				} else {
						// text_flg stays set here, so Update keeps calling CheckString while
						// keyboard.done holds.
						label.text = string.Empty;


						errarText.gameObject.SetActive (true);

						okBtn.SetActive (false);
						errarText.text = "使えない文字が入っているよ\nもう一度入力してね";


				}


		}

		/// <summary>
		/// OKボタン
		/// </summary>
		public void okNameButton()
		{
				ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation ( gameObject, new string[]{"InputName" , "okNameButton"}, 1, null);

				// The name comes from the label, which CheckString set to the accepted input.
				ResourceSingletonBehavior<UserData>.Instance.GetUserChara (1).name = label.text.ToString();
				ResourceSingletonBehavior<UserData>.Instance.SaveChara ();

				text_flg = false;

				//ボタン初期表示
				backBtn.SetActive (false);
				okBtn.SetActive (false);
				tryBtn.SetActive (false);
				endBtn.SetActive (true);

				//テキスト表示
				textSet.gameObject.SetActive(false);
				fixText.gameObject.SetActive(true);
				checkText.gameObject.SetActive(false);

				errarText.gameObject.SetActive (false);


		}


		//もう一度ボタン
		public void retryButton()
		{
				//ラベル設定を元に戻す
				label.text = ResourceSingletonBehavior<UserData>.Instance.GetUserChara (1).name;


				text_flg = false;

				//ボタン初期表示
				backBtn.SetActive (true);


				okBtn.SetActive (false);
				tryBtn.SetActive (false);


				//テキスト表示
				checkText.gameObject.SetActive(false);

				errarText.gameObject.SetActive (false);

		}

		public void buttonPush()
		{
				ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation ( gameObject, new string[]{"InputName" , "buttonPush"}, 1, null);

				Application.LoadLevel ("skillSelect");

		}

		/// <summary>
		/// Tweens the active.
		/// </summary>
		public void tweenActive()
		{
				
		
				// Play(true) runs the window tween forward.
				TweenPosition position = windowBox.GetComponent("TweenPosition") as TweenPosition;
				position.Play (true);//UITweenerを再生

		}

		/// <summary>
		/// Buttons the se.
		/// </summary>
		public void ButtonSE()
		{
				ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_009");	
		}
}
