/*
 * Plays named sound effects and jingles through a single lazily created instance. The constructor
 * registers 13 keys in two dictionaries: one maps each key to its resource path and cached clip,
 * the other holds the GameObject currently playing that key. playSE loads the clip on first use
 * and replaces the key's previous player object with a new one. It then sets the volume from
 * SEParameter for that key and plays the clip once.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundPlayer
{
    /// <summary>
    /// Holds the source of the most recent playSE call and is overwritten on each call.
    /// </summary>
    AudioSource audioSource;

    /// <summary>
    /// Created when the class is first used; the constructor is private, so this is the only
    /// instance.
    /// </summary>
    private static SoundPlayer _instance = new SoundPlayer();
    public static SoundPlayer instance
    {
        get { return _instance; }
    }

    public bool playSE(string name)
    {
        // Unregistered names return false and play nothing.
        if (!audioClipDict.ContainsKey(name))
            return false;

        AudioClipInfo clipInfo = audioClipDict[name];
        if (clipInfo.clip == null)
        {
            // AudioClipInfo is a class, so storing the loaded clip here caches it in the
            // dictionary entry for later calls.
            clipInfo.clip = (AudioClip)Resources.Load(clipInfo.resourceName);
        }
        if (clipInfo.clip == null)
        {
            // A failed load is only logged; the method carries on.
            Debug.Log("### Load Error!!");
        }

        // Only one player object exists per key: a new call for the same key destroys the previous
        // one, ending its sound, while different keys play alongside each other.
        if (soundPlayerObj[name] != null)
            GameObject.Destroy(soundPlayerObj[name]);
        soundPlayerObj[name] = new GameObject(name);
        audioSource = soundPlayerObj[name].AddComponent<AudioSource>();

        // Each registered key has its own volume in SEParameter. A name with no case here keeps
        // the AudioSource's default volume.
        switch (name)
        {
            case "SE_000":
                audioSource.volume = SEParameter.Instance.SE_000;
                break;
            case "SE_001":
                audioSource.volume = SEParameter.Instance.SE_001;
                break;
            case "SE_002":
                audioSource.volume = SEParameter.Instance.SE_002;
                break;
            case "SE_003":
                audioSource.volume = SEParameter.Instance.SE_003;
                break;
            case "SE_004":
                audioSource.volume = SEParameter.Instance.SE_004;
                break;
            case "SE_005":
                audioSource.volume = SEParameter.Instance.SE_005;
                break;
            case "SE_006":
                audioSource.volume = SEParameter.Instance.SE_006;
                break;
            case "SE_007":
                audioSource.volume = SEParameter.Instance.SE_007;
                break;
            case "SE_008":
                audioSource.volume = SEParameter.Instance.SE_008;
                break;
            case "SE_009":
                audioSource.volume = SEParameter.Instance.SE_009;
                break;
            case "jingle_result":
                audioSource.volume = SEParameter.Instance.jingle_result;
                break;
            case "jingle_badresult":
                audioSource.volume = SEParameter.Instance.jingle_badresult;
                break;
            case "jingle_top":
                audioSource.volume = SEParameter.Instance.jingle_top;
                break;

        }



        soundPlayerObj[name].GetComponent<AudioSource>().PlayOneShot(clipInfo.clip);
        return true;
    }

    /// <summary>
    /// Holds a resource path, a key name and the clip once it has been loaded.
    /// </summary>
    class AudioClipInfo
    {
        public string resourceName;
        public string name;
        public AudioClip clip;
        public AudioClipInfo(string resourceName, string name)
        {
            this.resourceName = resourceName;
            this.name = name;
        }
    }

    /// <summary>
    /// Starts with a null entry for each registered key, so the indexer in playSE does not throw on
    /// the first call.
    /// </summary>
    Dictionary<string, GameObject> soundPlayerObj = new Dictionary<string, GameObject>();

    // キー文字列とリソースのパスの組み合わせ.
	private Dictionary<string,AudioClipInfo>
        audioClipDict = new Dictionary<string,AudioClipInfo>();

    private SoundPlayer()
    {
        audioClipDict.Add("SE_000", new AudioClipInfo("sound/se/SE_000", "SE_000"));
        audioClipDict.Add("SE_001", new AudioClipInfo("sound/se/SE_001", "SE_001"));
        audioClipDict.Add("SE_002", new AudioClipInfo("sound/se/SE_002", "SE_002"));
        audioClipDict.Add("SE_003", new AudioClipInfo("sound/se/SE_003", "SE_003"));
        audioClipDict.Add("SE_004", new AudioClipInfo("sound/se/SE_004", "SE_004"));
        audioClipDict.Add("SE_005", new AudioClipInfo("sound/se/SE_005", "SE_005"));
        audioClipDict.Add("SE_006", new AudioClipInfo("sound/se/SE_006", "SE_006"));
        audioClipDict.Add("SE_007", new AudioClipInfo("sound/se/SE_007", "SE_007"));
        audioClipDict.Add("SE_008", new AudioClipInfo("sound/se/SE_008", "SE_008"));
        audioClipDict.Add("SE_009", new AudioClipInfo("sound/se/SE_009", "SE_009"));

        // Jingles are loaded from the bgm folder but are played through the same one-shot path as
        // the effects.
        audioClipDict.Add("jingle_result", new AudioClipInfo("sound/bgm/jingle_result", "jingle_result"));
        audioClipDict.Add("jingle_badresult", new AudioClipInfo("sound/bgm/jingle_badresult", "jingle_badresult"));
        audioClipDict.Add("jingle_top", new AudioClipInfo("sound/bgm/jingle_top", "jingle_top"));

        soundPlayerObj.Add("SE_000", null);
        soundPlayerObj.Add("SE_001", null);
        soundPlayerObj.Add("SE_002", null);
        soundPlayerObj.Add("SE_003", null);
        soundPlayerObj.Add("SE_004", null);
        soundPlayerObj.Add("SE_005", null);
        soundPlayerObj.Add("SE_006", null);
        soundPlayerObj.Add("SE_007", null);
        soundPlayerObj.Add("SE_008", null);
        soundPlayerObj.Add("SE_009", null);

        soundPlayerObj.Add("jingle_result", null);
        soundPlayerObj.Add("jingle_badresult", null);
        soundPlayerObj.Add("jingle_top", null);
    }
}
