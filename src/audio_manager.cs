/*
 * Plays one-shot sound effects and looping background music from two AudioSource components on the
 * same object, loading clips from Resources on first use and caching them by name. Volumes come
 * from saved player preferences and default to 0.5. A background track marked as main is
 * remembered so PlayMainBGM can return to it after other music has played.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class audio_manager : MonoBehaviour
{
    private static audio_manager instanceAudioManager;

    private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
    private Dictionary<string, AudioClip> BGM = new Dictionary<string, AudioClip>();
    private AudioClip mainBGM;
    public static audio_manager InstanceAudioManager
    {
        get { if (instanceAudioManager == null) instanceAudioManager = new audio_manager(); return instanceAudioManager; }

        set { instanceAudioManager = value; }
    }

    public AudioSource audioSource { get; set; }
    public AudioSource bgmSource { get; set; }

    void Awake()
    {
        // Component order matters: the first AudioSource plays effects and the second plays music,
        // so the object needs at least two.
        audioSource = GetComponents<AudioSource>()[0];
        bgmSource = GetComponents<AudioSource>()[1];
        audioSource.volume = PlayerPrefs.HasKey("VoiceVolume") ? PlayerPrefs.GetFloat("VoiceVolume") : 0.5f;
        bgmSource.volume = PlayerPrefs.HasKey("BGMVolume") ? PlayerPrefs.GetFloat("BGMVolume") : 0.5f;

        bgmSource.playOnAwake = true;
        bgmSource.loop = true;
    }
    public void PlayAudio(string name)
    {
        AudioClip clip;
        if (clips.ContainsKey(name))
        {
            clip = clips[name];
        }
        else
        {
            // The result is cached even when the load yields null, so a later call with the same
            // name reuses that entry instead of loading again.
            clip = Resources.Load(DEF.PATH_AUDIO + name) as AudioClip;
            clips.Add(name, clip);
        }
        audioSource.PlayOneShot(clip);
    }

    public void PlayBGM(string name, bool isMain = false)
    {
        AudioClip clip;
        if (BGM.ContainsKey(name))
        {
            clip = BGM[name];
        }
        else
        {
            clip = Resources.Load(DEF.PATH_BGM + name) as AudioClip;
            BGM.Add(name, clip);
        }
        bgmSource.clip = clip;
        bgmSource.Play();

        if (isMain)
        {
            mainBGM = clip;
        }
    }

    public void PlayMainBGM()
    {
        // Does nothing until some PlayBGM call has passed isMain as true.
        if (mainBGM)
        {
            bgmSource.clip = mainBGM;
            bgmSource.Play();
        }
    }

    public void normal_shot(AudioClip audio)
    {
        GetComponent<AudioSource>().PlayOneShot(audio);
    }

    void OnEnable()
    {
        InstanceAudioManager = this;
    }

    // Use this for initialization
    void Start () {
        InstanceAudioManager = this;
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetMouseButtonUp(0))
        {
        }
	}
}
