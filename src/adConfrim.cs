using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Ad confrim.
/// </summary>
public class adConfrim : MonoBehaviour {

		/// <summary>
		/// 広告ボタン
		/// </summary>
		GameObject adBtn;


		/// <summary>
		/// 広告ボタン選択エフェクト
		/// </summary>
		UISprite selectEff;
		string defaultSelectItemText = "アイテムを選んでね";


		void Awake()
		{
				// Awake runs GameObject.Find before Start, so "+ad" and its "selected" child must
				// already be active in the scene or this throws.
				adBtn = GameObject.Find ("+ad");
				selectEff = adBtn.transform.FindChild ("selected").GetComponent<UISprite> ();

				setIncentiveLavel();
		}


		// Use this for initialization
		void Start () {

		}

		// Update is called once per frame
		void Update () {

		}
		/// <summary>
		/// Buttons the se.
		/// </summary>
		public void ButtonSE()
		{
				ResourceSingletonBehavior<PlaySound>.Instance.sePlay("SE_009");
		}
		/// <summary>
		/// Sets the incentive lavel.
		/// </summary>
		void setIncentiveLavel()
		{
				GameObject lbl = GameObject.Find ("IncentiveLabel");
				if (lbl != null) {
						UILabel label = lbl.GetComponent ("UILabel") as UILabel;	

						float defIncentive = ResourceSingletonBehavior<BoostItemManager>.Instance.getAdIncentive ();
						// The incentive is a fraction, so 0.25 shows as "+25%"; the int cast
						// truncates, so 0.259 also shows 25.
						int rewardNum = (int)(defIncentive * 100);
						// NGUI color tags: the number is drawn in one color and "UP" in another,
						// each closed by [-].
						label.text = "[F27777]+" + rewardNum.ToString() + "%[-][9A754E]UP[-]";

				}


		}


		/// <summary>
		/// Views the ad mob.
		/// </summary>
		public void viewAdMob(){
				ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation ( gameObject, new string[]{"adConfrim" , "viewAdMob"}, 1, null);
				ResourceSingletonBehavior<S3Manager>.Instance.kpiHistoryAdView (new string[]{"adConfrim" , "viewAdMob"});
				// The interstitial is requested and shown in the same frame, so whether it appears
				// depends on what request has cached by then.
				ResourceSingletonBehavior<IMobileAd>.Instance.request (ResourceSingletonBehavior<IMobileAd>.Instance.getConstInterstitial(), null);
				ResourceSingletonBehavior<IMobileAd>.Instance.ShowInterstitial ();
				// The confirm dialog removes itself after launching the ad, so each instance
				// offers the ad only once.
				Destroy (this.gameObject);
		}
		public void setActiveByDisable()
		{
				ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation ( gameObject, new string[]{"adConfrim" , "setActiveByDisable"}, 0, null);

				GameObject adButtonObj = GameObject.Find ("+ad");
				if (adButtonObj != null) {
						UIButton button = adButtonObj.GetComponent ("UIButton") as UIButton;	

						// Resets the button's normal sprite to the sprite named after the button
						// itself, undoing any selected look.
						button.normalSprite = button.name;


						// Clears the ad credit and the selection keyed by the button name so declining
						// leaves no boost applied.
						ResourceSingletonBehavior<BoostItemManager>.Instance.setAppleCredit(button.name, false );	
						ResourceSingletonBehavior<BoostItemManager>.Instance.setItemSelected(button.name, true );
								
				}
				GameObject selectItemTextObj = GameObject.Find ("selectItemText");				
				if (selectItemTextObj != null) {
						UILabel tLabel = selectItemTextObj.GetComponent ("UILabel") as UILabel;
						
						tLabel.text = defaultSelectItemText;

						// selectEff is cached in Awake; if "+ad" was gone by then, Awake would
						// already have failed.
						selectEff.enabled = false;
						
				}


				Destroy (this.gameObject);
		}


}
