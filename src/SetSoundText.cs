/*
 * Sets an on/off sprite for the sound effect or BGM toggle label from the saved user config. The
 * object's name picks which setting it shows.
 */
using UnityEngine;

public class SetSoundText : MonoBehaviour
{

    private UISprite label;

    public void setLabelText(string in_spriteName)
    {
        // Swaps the sprite, then resizes it to that sprite's native size.
        label.spriteName = string.Copy(in_spriteName);
        label.MakePixelPerfect();
    }

    public void setText(string prefix, bool ifSound)
    {
        // Appends "on" or "off" to the prefix. Example: prefix "sound_" with true gives
        // "sound_on".
        if (ifSound)
            setLabelText(prefix + "on");
        else
            setLabelText(prefix + "off");
    }

    void Start()
    {
        // The label is cached here, so setLabelText works only after Start has run.
        label = GetComponent<UISprite>();
        // Objects with any other name keep their current sprite.
        switch (this.gameObject.name)
        {
            case "SeLabel":
		        setText( "sound_", ResourceSingletonBehavior<UserConfig>.Instance.SEOn);
                break;
            case "BGMLabel":
		        setText( "bgm_", ResourceSingletonBehavior<UserConfig>.Instance.BGMOn);
                break;
        }
    }

    void Update()
    {

    }
}
