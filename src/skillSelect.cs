/*
 * Runs a skill selection screen. Buttons under a "skill" object are named "skill" plus a two-digit
 * skill ID, such as "skill03". Awake reads the character's saved skill, marks its button selected,
 * greys out skills the user doesn't own and shows NEW labels. OnClick may open a description popup
 * during the tutorial, then switches the selected button, saves the new ID to UserData and resets
 * the other owned buttons. Update restores the hidden hamburger icon and gauges once the popup
 * object has been destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class skillSelect : MonoBehaviour {

	// 配列ボタンプレフィックス
	private const string buttonPrefix = "skill";

	// テストフラグ
	private const bool isTest  = false;

	// テストスキル配布数
	private const int  testCnt = 7;
	
	// 選択されているスキルID
	private int selectSkillID;

	// スキル説明ポップアップ　プレハブ
	private GameObject skillPopUPPrefab;
	// スキル説明ポップアップ
	private GameObject popUP;

	// クリックされているスキルID
	private int clickSkillID;

	// ハンバーガーアイコンオブジェクト
	private GameObject hamIcon;

	// ゲージオブジェクト
	private GameObject gauge1;
	private GameObject gauge2;
	private GameObject gauge3;

	// チュートリアルフラグ用構造体
	private UserConfig.ConfigTutorial tutorial;

	/// <summary>
	/// selectSkillID must be set before setDefultSkill, because the default button name is built
	/// from it.
	/// </summary>
	void Awake () {

		// プレハブPOPUPウィンドウ
		this.skillPopUPPrefab = Resources.Load ("prefab/skillSelect/skillPopUP") as GameObject;

		//ハンバーガーアイコンオブジェクト取得
		this.hamIcon = GameObject.Find ("hamObject");

		//ゲージ取得
		this.gauge1 = GameObject.Find ("statusGauge01");
		this.gauge2 = GameObject.Find ("statusGauge02");
		this.gauge3 = GameObject.Find ("statusGauge03");
		
		// スキル初期設定
		this.selectSkillID = this.getDefultSkillID();
		this.setDefultSkill();

		// チュートリアルフラグオブジェクト取得
		this.tutorial = ResourceSingletonBehavior<UserConfig>.Instance.Tutorial;
		
		// クリックされたスキルID
		this.clickSkillID = 0;
	}

	void Start () {
	
	}

	void Update () {

		// Once the popup is destroyed, Unity's null check turns true, so the hamburger icon and
		// gauges are shown again each frame.
		if (!popUP) {
			this.closePopUPWindow();
		}
	}

	/**
	 * スキルボタン押されたとき
	 */
	public void OnClick(){

		//押されたボタンの情報を取得
		UIButton btn = UIButton.current;
		
		//チュートリアルスキル説明出力
		if(this.tutorial.skillNewFlag || this.tutorial.skillStatusFlag || this.tutorial.skillGameFlag){

		 	// While any of the three tutorial flags is set, the description popup opens before the
		 	// selection logic runs.
		 	this.skillPopUPOpen(btn);
		}
		
		//ボタンが取得できていないと処理しない
		if(btn != null){
			
			//操作不能スキルだった場合処理しない
			if(this.isInactiveSkill(btn.name)){
				// Unowned skills stop here, after the tutorial popup may already have opened.
				return;
			}
			
			// スキル選択ボタンON
			UISprite  selected;
			
			// ボタンフォルダ取得
			GameObject buttons = GameObject.Find (buttonPrefix);
			
			// 子要素の数を取得
			int childs = buttons.transform.childCount;
			
			// 子要素の数ループ
			for (int i = 0; i < childs; i++) {
				
				// 子要素
				Transform childObj = buttons.transform.GetChild (i);
				
				// UIButtonオブジェクト取得
				UIButton skillBtn = childObj.GetComponent ("UIButton") as UIButton;
				if (skillBtn != null) {
					
					// 引数と子要素が一致していた場合
					if (btn.name == skillBtn.name) {
						
						// 引数が初期設定の場合 そのまま
						if (skillBtn.name != this.getDefultSkillButtonName ()) {
							
							// 選択状態にする
							this.changeButton (btn);							
			                if(!this.tutorial.skillNewFlag || !this.tutorial.skillStatusFlag || !this.tutorial.skillGameFlag){
								btn.isEnabled = false;
							}
						}
						
						// Logs the click with the button name through S3Manager.
						ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject,new string[]{"skillSelect","OnClick"},1,skillBtn.name);
					}
					else if (!this.isInactiveSkill (skillBtn.name)) {
						// 通常状態に戻す
						skillBtn.normalSprite = skillBtn.name;
						skillBtn.isEnabled = true;
						
						// 選択済み画像を非カレント
						selected = (skillBtn.transform.FindChild("selected")).GetComponent<UISprite>();
						selected.enabled = false;
					}
				}
			}
			//SE再生
            ResourceSingletonBehavior<PlaySound>.Instance.sePlay ("SE_009");
		}
	}

	/**
	 * ボタンオブジェクト名が選択されているか
	 */
	public bool isSelected(string buttonName){
		
		// With no saved skill (ID 0), every button counts as selected.
		if (this.selectSkillID == 0) {
			return true;
		}
		
		//設定された選択中のスキルボタン名
		string selectedButtonName = this.getDefultSkillButtonName(0);
		
		//設定されているボタン名と引数が同じだったら選択中
		if(selectedButtonName == buttonName){
			return true;
		}
		else{
			return false;
		}
	}


	/**
	 *  設定されているスキル取得
	 */
	private string getDefultSkillButtonName(int customID = 0){

		string str;
		string customIDStr;
		// Zero or a negative value falls back to selectSkillID.
		if (customID > 0) {
			customIDStr = customID.ToString ();
		} else {
			customIDStr = this.selectSkillID.ToString ();
		}
		
		// Single digits are zero-padded: ID 3 gives "skill03" and ID 12 gives "skill12".
		if(customIDStr.Length < 2){
			str = "0" + customIDStr;
		}
		else{
			str = customIDStr;
		}
		
		return buttonPrefix + str;
	}

	/**
	 * ボタンオブジェクト名からスキルID取得する
	 */
	private int getSelectSkillID (string buttonName) {
		
		// Takes the first two consecutive digits: "skill03" gives "03", which becomes "3" and then
		// 3. A name with no such digits gives 0.
		string pattern = "[0-9]{2}";
		string str = "0";
		Regex regex = new Regex (pattern);
		Match match = regex.Match (buttonName);
		if (match.Success) {
			str = match.ToString ();
			if (str.Substring (0, 1) == "0") {
				str = str.Substring (1);
			}
		} else {
			str = "0";
		}
		return int.Parse (str);
	}


	/**
	 * 初期スキル設定
	 */
	private void setDefultSkill(){
		
		// 初期スキル
		string btnName = this.getDefultSkillButtonName (0);
		GameObject obj = GameObject.Find (btnName);
		UIButton btn = obj.GetComponent ("UIButton") as UIButton;
		
		// 選択済み画像を非カレント
		UISprite selected = (btn.transform.FindChild("selected")).GetComponent<UISprite>();
		// The overlay is hidden first; changeButton shows it again when it switches the button to
		// its On sprite.
		selected.enabled = false;
		
		//初期スキル設定
		this.changeButton (btn);
		
		//操作不能スキル設定
		this.setInactiveSkill();
		
		//new有りスキル設定
		this.setNew();
        // hideNewLabel calls setNew again and then hides the NEW label of the default button only.
        this.hideNewLabel(btn);
	}

	/**
	 * newスキル解除
	 */
	private void hideNewLabel(UIButton button){

		this.setNew ();
		(button.transform.FindChild("new")).GetComponent<UILabel>().gameObject.SetActive (false);
	}
	
	/**
	 * 選択されているスキルIDを保存
	 */
	private void setSelectSkillID(int skillID){

		this.selectSkillID = skillID;
		// The new skill is written to the selected character and saved at once.
		ResourceSingletonBehavior<UserData>.Instance.GetSelectChara().skillID = this.selectSkillID;
		ResourceSingletonBehavior<UserData>.Instance.SaveChara();
	}
	
	/**
	 * スキルボタン変更
	 */
	private void changeButton(UIButton button){
		
		// 選択済み画像を変数へ
		UISprite selected = (button.transform.FindChild("selected")).GetComponent<UISprite>();
		
		// An opaque white disabled color lets a button disabled in OnClick keep its normal look.
		button.disabledColor = new Color(1.0f,1.0f,1.0f,1.0f);
		
		// 現在の状態が通常
		if (button.normalSprite == button.name) {
			
			// newスキル解除
			this.hideNewLabel(button);

			//新状態 OnState
			button.normalSprite = button.name + "On";
			
			// 選択されているスキルIDを取得
			int skillID = this.getSelectSkillID (button.name);
			
			// 選択されているスキルIDを保存
			this.setSelectSkillID (skillID);

			// スキルテキスト設定
			SkillData skillData = SkillDataManager.Instance.GetData((SkillDataManager.TYPE)skillID);	
			this.chengText ("selectSkillText", skillData.name);
			
			// 選択済み画像を表示
			selected.enabled = true;
		} else {
			//通常カレント
			button.normalSprite = button.name;

		}
		
	}

	/**
	 * 自キャラの初期スキルID取得
	 */
	private int getDefultSkillID(){

		return ResourceSingletonBehavior<UserData>.Instance.GetSelectChara().skillID;
	}
	
	/**
	 * スキルボタンオブジェクト名がNew状態か
	 */
	public bool isNewSkill(string buttonName){
		
		// 選択されているスキルIDを取得
		int skillID = this.getSelectSkillID (buttonName);
		
		// ユーザースキル取得
		UserData.UserSkill userSkill = ResourceSingletonBehavior<UserData>.Instance.GetUserSkill(skillID);
		// Skills the user doesn't have are never shown as new.
		if (userSkill == null) {
			return false;
		}
		
		return userSkill.newFlg;
	}

	/**
	 * newフラグ下げる
	 */
	public void downNewFlg(string buttonName){

		// 選択されているスキルIDを取得
		int skillID = this.getSelectSkillID (buttonName);
		
		// ユーザースキル取得
		UserData.UserSkill userSkill = ResourceSingletonBehavior<UserData>.Instance.GetUserSkill(skillID);

		// Clears the flag and saves all user skills through SaveSkill.
		userSkill.newFlg = false;

		ResourceSingletonBehavior<UserData>.Instance.SaveSkill();		
	}
	
	/**
	 * 有効スキルボタンのNew,Non表示
	 */
	private void setNew(){

		// ボタンフォルダ取得
		GameObject buttons = GameObject.Find (buttonPrefix);
		
		// 子要素の数を取得
		int childs = buttons.transform.childCount;

		// フォルダが取得できていないと処理しない
		if(buttons != null){
		
			// 子要素の数ループ
			for (int i = 0; i < childs; i++) {
				
				// Each child's name is parsed for its skill ID by isNewSkill.
				Transform btnObj = buttons.transform.GetChild (i);
				
				//New状態か
				if(this.isNewSkill(btnObj.name)){
					
					// new出力
					Transform childObj = btnObj.transform.GetChild(0);
					UILabel lbl = childObj.GetComponent("UILabel") as UILabel;
					childObj.gameObject.SetActive(true);
					lbl.text = "NEW";
				}
			}
		}
	}
	
	/**
	 * 自スキルリスト取得
	 */
	private string[] getSkillList (bool isTest = false) {
		
		// テストフラグ
		if(isTest){
			
			// テスト件数
			int cnt = skillSelect.testCnt;
			
			// 配列用意
			string[] list = new string[cnt];
			
			// テストスキルID(文字列)挿入
			for(int i = 0; i < cnt; i++){
				// Test IDs are "0" through "6".
				list[i] = i.ToString();
			}
			return list;
		}
		else{
			
			// スキルデータ取得
			Dictionary<string, UserData.UserSkill> skillList = ResourceSingletonBehavior<UserData>.Instance.GetUserSkillByAll();
			int cnt = skillList.Count;

			string[] list = new string[cnt];
			// スキルID(文字列)挿入
			int i = 0;
			foreach (KeyValuePair<string, UserData.UserSkill> pair in skillList) {
				// Dictionary keys are the owned skill IDs as strings. They are later compared with
				// unpadded int strings such as "3".
				list[i] = pair.Key;
				i++;
			}

			return list;
		}
	}
	
	/**
	 * 操作不能スキル設定
	 */
	public void setInactiveSkill(){
		
		// スキルリスト取得
		string[] list = this.getSkillList(skillSelect.isTest);
		
		// 全スキル分回す
		for (int i = 1; i <= SkillDataManager.Instance.GetDataCount(); i++) {
        
	        // 検索
	        if ( System.Array.IndexOf( list, (i).ToString() ) == -1 ) {
	        	
	        	// 指定スキルボタンを操作不能スキルとして設定
				this.setInactiveSkillButtonSetting(this.getDefultSkillButtonName (i));

	        }
		}	
	}
	
	/**
	 * 指定スキルボタンを操作不能スキルとして設定
	 */
	private void setInactiveSkillButtonSetting(string objectName){

		// 現在のスキルオブジェクト取得
		GameObject obj = GameObject.Find (objectName);
		
		// スプライトオブジェクト取得
		UISprite sprite = GameObject.Find (objectName).GetComponent<UISprite>();
		
		// ボタンオブジェクト取得
		UIButton skillBtn = obj.GetComponent ("UIButton") as UIButton;
		
		//Disabled状態
		sprite.spriteName = objectName + "_disabled";
	}
	
	/**
	 * 操作不能スキルボタンか
	 */
	public bool isInactiveSkill(string buttonName){
	
		// スキルリスト取得
		string[] list = this.getSkillList(skillSelect.isTest);
		
		// A name without two digits maps to "0", which appears only in the test list.
		int index = System.Array.IndexOf( list, this.getSelectSkillID(buttonName).ToString());
		
		// 検索
        if ( index == -1 ) {
			return true;
        } 
		
		return false;
	}

	/**
	 * テキスト書き換え
	 */
	private void chengText (string objName, string labelValue) {
		GameObject obj = GameObject.Find (objName);
		
		if(obj != null){
			UILabel lbl = obj.GetComponent ("UILabel") as UILabel;
			lbl.text = labelValue;
		}
	}

	/**
	 *  スキルポップアップウィンドウ
	 */
	public void skillPopUPOpen(UIButton button){

		// 現在のスキルオブジェクト取得
		SkillData skillData = SkillDataManager.Instance.GetData((SkillDataManager.TYPE)this.getSelectSkillID(button.name));
		
		// An existing popup is reused rather than instantiated again.
		if(!popUP){
	        this.popUP = (GameObject)GameObject.Instantiate(this.skillPopUPPrefab);
		}
		if(!this.isInactiveSkill(button.name)){
	        this.popUP.GetComponent<skillPopUP>().SkillIconSet(button.name);
		}
		else{
			// Unowned skills show the disabled icon and the opening is logged.
			this.popUP.GetComponent<skillPopUP>().SkillIconSet(button.name + "_disabled");
			ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(this.gameObject,new string[]{"skillSelect","skillPopUPOpen"},1,button.name + "_disabled");
		}
        this.popUP.GetComponent<skillPopUP>().SkillNameSet(skillData.name);
        this.popUP.GetComponent<skillPopUP>().SkillTextSet(skillData.comment);
        this.popUP.GetComponent<skillPopUP>().SelectSkill(button.name);
        this.popUP.GetComponent<skillPopUP>().AttentionSet(skillData.note);

        // popUP now exists, so this hides the hamburger icon and gauges.
        this.popUpDisabled();
	}

	/**
	 * ブロック以外無効状態フラグを立てる
	 */
	private void popUpDisabled(){
		
		//ウィンドウがなくなったら
		if (!popUP) {
			this.hamIcon.SetActive (true);
			this.gauge1.SetActive (true);
			this.gauge2.SetActive (true);
			this.gauge3.SetActive (true);
		}
		//ウィンドウが設置されるたら
		else {
			this.hamIcon.SetActive (false);
			this.gauge1.SetActive (false);
			this.gauge2.SetActive (false);
			this.gauge3.SetActive (false);
		}
	}

	// スキル説明Window閉じる
	public void closePopUPWindow(){
        // The HUD is restored only if popUP has already been destroyed; otherwise it stays hidden.
        this.popUpDisabled();
	}
}
