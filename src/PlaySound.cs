/*
 * Sound helper kept across scenes. The first PlaySound becomes the singleton and survives scene
 * loads, while later copies destroy themselves. sePlay plays a named effect through SoundPlayer
 * only when SE is enabled in UserConfig. setBGM mutes or unmutes the current scene's music to
 * match the BGM flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class PlaySound : ResourceSingletonBehavior<PlaySound>
{

    public void Awake() {
        // A copy that arrives with a reloaded scene removes itself, so the persisting instance
        // keeps playing.
        if (ResourceSingletonBehavior<PlaySound>.Instance != this) {
            Destroy(gameObject);
        } else {
            DontDestroyOnLoad(this.gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void sePlay(string seName)
    {
        if (ResourceSingletonBehavior<UserConfig>.Instance.SEOn)
        {
            SoundPlayer.instance.playSE(seName);
        }
    }

    //音源再生
    public void setBGM()
    {
		string sceneName = Application.loadedLevelName;
        if (sceneName == "game")
        {

            GameObject gameObj;
            //再生する音源を選ぶ
            if (gameObj = GameObject.Find(sceneName + "bgm"))
            {
                AudioSource[] sources = gameObj.GetComponents<AudioSource>();
                sources[0].mute = !ResourceSingletonBehavior<UserConfig>.Instance.BGMOn;
                sources[1].mute = !ResourceSingletonBehavior<UserConfig>.Instance.BGMOn;
                sources[2].mute = !ResourceSingletonBehavior<UserConfig>.Instance.BGMOn;
            }
        }
        else
        {
            GameObject gameObj;
            //再生する音源を選ぶ
            if (gameObj = GameObject.FindGameObjectWithTag("HomeBGM"))
            {
                AudioSource source = gameObj.GetComponent<AudioSource>();
                source.mute = !ResourceSingletonBehavior<UserConfig>.Instance.BGMOn;
            }
            else {
                // With no HomeBGM-tagged object present, a HomeBGM prefab is cloned from Resources
                // and its AudioSource muted to match the setting.
                gameObj = Resources.Load("sound/prefab/HomeBGM") as GameObject;
                gameObj = Instantiate(gameObj) as GameObject;
                AudioSource source = gameObj.GetComponent<AudioSource>();
                source.mute = !ResourceSingletonBehavior<UserConfig>.Instance.BGMOn;
            }
            
        }
    }
}
