/*
 * Shows a spinning glow behind an apple icon while fever apples are held. A flag chooses the
 * normal or golden count from GameScore. When the count becomes nonzero, both sprites are shown
 * and the matching icon controller is pushed once. After the count drops to zero, they stay
 * visible for about 0.3 seconds before hiding.
 */
using UnityEngine;

public class appleIconEff : MonoBehaviour
{
    private UISprite uis;
    private UI2DSprite ui2d;
    void Start()
    {
        uis = base.gameObject.GetComponent<UISprite>();
        uis.enabled = false;
        ui2d = base.gameObject.GetComponentInChildren<UI2DSprite>();
        ui2d.enabled = false;
    }
    private float hideTimer;
    public bool ifNormalApple;
    private bool ifEff;
    void Update()
    {
        // -2.5 × 60 gives a rotation of -150 degrees per second around z.
        uis.transform.Rotate(new Vector3(0f,0f,1f) * Time.deltaTime * -2.5f * 60);
        if (ifNormalApple)
            ifEff = GameScore.instance.feverApple != 0;
        else
            ifEff = GameScore.instance.feverGoldenApple != 0;
        if (ifEff)
        {
            // The controller is pushed only on the hidden-to-shown transition, not on every frame
            // the effect is active.
            if (!uis.enabled)
            {
                uis.enabled = true;
                if (ifNormalApple)
                    SingletonBehaviour<AppIconCtr>.Instance.Push();
                else
                    SingletonBehaviour<GoldAppIconCtr>.Instance.Push();
                }
            if (!ui2d.enabled)
            {                
                ui2d.enabled = true;
            }
            // Refilled every active frame, so the countdown starts only after the effect ends.
            hideTimer = 0.3f;
        }
        else if (hideTimer < 0f)
        {
            if (uis.enabled)
            {
                uis.enabled = false;
            }
            if (ui2d.enabled)
            {
                ui2d.enabled = false;
            }
        }
        else
            hideTimer -= Time.deltaTime;
    }
}
