/*
 * Runs the blink effect of a gauge. flashStart shows the white, star and gauge sprites. While the
 * white sprite is enabled, Update calls flash every frame: it pulses the white sprite's alpha and
 * flips the sign of the gauge sprite's alpha every half second. flashEnd restores the idle look.
 * The white sprite's enabled flag is the only flashing state, so a repeated start or end call does
 * nothing. buttonEnabeled exposes the button, which starts disabled.
 */
using UnityEngine;

public class HamuketuGauge : MonoBehaviour {
	private UIButton button;
	private UISprite spriteBox;
	private UISprite spriteWhite;
	private UISprite spriteGauge;
	private UISprite spriteStar;
	private float blinkTimer;
	private float alphaSum;
	
	// Use this for initialization
	void Start() {
		blinkTimer = 0.5f;
		
		button = GetComponent<UIButton>();
		button.enabled = false;
		
		spriteBox = transform.FindChild("HamuketuGauge_eff").GetComponent<UISprite>();
        spriteWhite = transform.FindChild("HamuketuGauge_eff").GetComponent<UISprite>();
		spriteGauge = transform.FindChild("HamuketuGauge_w").GetComponent<UISprite>();
		spriteStar = transform.FindChild("HamuketuGaugeAnime").GetComponent<UISprite>();
		
		spriteWhite.enabled = false;
		spriteStar.enabled = false;
		spriteGauge.enabled = false;
		spriteStar.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	}
	
	// Update is called once per frame
	void Update () {
		if(spriteWhite.enabled)
		{
			flash();
		}
	}
	
	// 銀河「はむスター」点滅スタート
	public void flashStart() 
	{
		if(!spriteWhite.enabled) 
		{
			spriteBox.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			spriteBox.enabled = false;
			spriteWhite.enabled = true;
			alphaSum = 0.0f;
			spriteStar.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			spriteStar.enabled = true;
			spriteGauge.enabled = true;
		}
	}
	
	// 銀河「はむスター」点滅ストップ
	public void flashEnd() 
	{
		if(spriteWhite.enabled) 
		{
			spriteBox.enabled = true;
			spriteWhite.enabled = false;
			alphaSum = 0.0f;
			spriteStar.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			spriteStar.enabled = false;
			spriteStar.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			spriteGauge.enabled = false;
		}
	}
	
	public bool buttonEnabeled {
		get { return button.enabled; }
		set { button.enabled = value; }
	}

	private void flash() {
		// This factor is 1 at 60 fps and 2 at 30 fps, so the phase advances with real time rather
		// than with frame count.
		float addValue = Time.deltaTime / (1f/60f);
		
		blinkTimer -= Time.deltaTime;
		
		alphaSum += ResourceSingletonBehavior<Parameter>.Instance.flashSpeedRatio * addValue;
		float value = Mathf.Sin(alphaSum);
		// Taking the absolute value of the sine keeps the pulse between 0 and 1 and makes it
		// repeat every π of alphaSum, before alphaVec scales it.
		if(value < 0.0f){
			value *= -1f;
		}
		
		if(blinkTimer <= 0.0f) {
			// Each time the 0.5 s timer runs out, the gauge alpha changes sign, for example from 1
			// to -1 and back again.
			spriteGauge.color = new Color(1.0f, 1.0f, 1.0f, spriteGauge.color.a * -1.0f);
			blinkTimer = 0.5f;
		}
		
		value *= ResourceSingletonBehavior<Parameter>.Instance.alphaVec;
		spriteWhite.color = new Color(1.0f, 1.0f, 1.0f, value);
	}
}
