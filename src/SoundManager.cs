/*
 * Persistent sound service: one AudioSource routed into the SFX mixer plays one-shot clips, and
 * music and SFX are muted or unmuted by moving each mixer between its ON and OFF snapshots. The
 * choices are read from PlayerPrefs in Awake, applied in Start, and toggled and saved by the
 * Switch methods.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : AutoSingleton<SoundManager>
{
    private AudioSource _audio;
    private AudioMixerSnapshot _musicOn, _musicOff, _sfxOn, _sfxOff;
    private bool _isMusicOn, _isSfxOn;

    public bool IsMusicOn
    {
        get { return _isMusicOn; }
        // Setting this alone changes no snapshot; only Start and SwitchMusic apply it.
        set { _isMusicOn = value; }
    }

    public bool IsSfxOn
    {
        get { return _isSfxOn; }
        set { _isSfxOn = value; }
    }

    protected override void Awake()
    {
        base.Awake();

        DontDestroyOnLoad(gameObject);

        var musicMixer = Resources.Load<AudioMixer>("MixerMusic");
        var sfxMixer = Resources.Load<AudioMixer>("MixerSFX");
        _audio = gameObject.AddComponent<AudioSource>();
        // Routing to the SFX mixer's Master group makes every one-shot follow the SFX ON and OFF
        // snapshots.
        _audio.outputAudioMixerGroup = sfxMixer.FindMatchingGroups("Master")[0];
        _audio.playOnAwake = false;
        _musicOn = musicMixer.FindSnapshot("ON");
        _musicOff = musicMixer.FindSnapshot("OFF");
        _sfxOn = sfxMixer.FindSnapshot("ON");
        _sfxOff = sfxMixer.FindSnapshot("OFF");

        // A missing key defaults to 1, so both are on at first launch.
        IsMusicOn = PlayerPrefs.GetInt("Music", 1) > 0;
        IsSfxOn = PlayerPrefs.GetInt("SFX", 1) > 0;
    }

    private void Start()
    {
        if (IsMusicOn)
        {
            _musicOn.TransitionTo(0.01F);
        }
        else
        {
            _musicOff.TransitionTo(0.01F);
        }

        if (IsSfxOn)
        {
            _sfxOn.TransitionTo(0.01F);
        }
        else
        {
            _sfxOff.TransitionTo(0.01F);
        }
    }

    public void Play(AudioClip clip)
    {
        _audio.PlayOneShot(clip);
    }

    public void SwitchMusic()
    {
        IsMusicOn = !IsMusicOn;

        if (IsMusicOn)
        {
            _musicOn.TransitionTo(0.01F);
        }
        else
        {
            _musicOff.TransitionTo(0.01F);
        }

        PlayerPrefs.SetInt("Music", IsMusicOn ? 1 : 0);
    }

    public void SwitchSfx()
    {
        IsSfxOn = !IsSfxOn;

        if (IsSfxOn)
        {
            _sfxOn.TransitionTo(0.01F);
        }
        else
        {
            _sfxOff.TransitionTo(0.01F);
        }

        PlayerPrefs.SetInt("SFX", IsSfxOn ? 1 : 0);
    }
}
