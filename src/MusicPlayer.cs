/*
 * Keeps one persistent audio object that streams background music from a playlist and plays short
 * effects on a second AudioSource. Start builds the playlist manager and native player, then plays
 * the current track through a coroutine that reads the file, checks its size, swaps the clip and
 * plays it, with any failure moving on to the next track. Update watches the music source and
 * calls Next once when a non-looping track ends; isCalledNext blocks repeats until a new clip
 * starts. Volume, mute and loop settings are stored through SettingsManager and applied to the two
 * static sources.
 */
using DLC;
using Game.UI;
using NativePlayer;
using System;
using System.Collections;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    private PlayListManager PlayListManager;
    private AudioClip track;
    private Player NativeMusicPlayer;

    public static AudioSource SoundsSource;
    /// <summary>
    /// Set when Update asks for the next track and cleared only once a new clip has started in
    /// _loadLocal, so Update requests at most one advance per finished track.
    /// </summary>
    private bool isCalledNext;
    [SerializeField]
    AudioClip puzzleCollision;
    [SerializeField]
    AudioClip puzzleClickedSound;
    [SerializeField]
    AudioClip CongratulationsSound;
    [SerializeField]
    AudioClip MagnetSound;
    [SerializeField]
    AudioClip MagnetBuySound;
    [SerializeField]
    AudioClip PigTweakSound;

    /// <summary>
    /// Set by Stop; while true, Update, Next and Prev do nothing until Play() or
    /// OnNativePlayerFinished clears it.
    /// </summary>
    private bool isPlayerStopped;

    public bool UserPlaylistPlaying
    {
        get
        {
            return playUserPlaylist;
        }
    }

    public bool PlayerStopped
    {
        get
        {
            return isPlayerStopped;
        }
    }

    public static MusicPlayer Instance;

    public static AudioSource Source;
    private bool pausedState;
    /// <summary>
    /// Stays false until Play(AudioClip) first runs, so Update cannot auto-advance before any clip
    /// has started.
    /// </summary>
    private bool initialize;
    bool playUserPlaylist;

    private void Awake()
    {
        // Any later copy destroys its own GameObject, so only the first instance and its sources
        // live across scene loads.
        if (Instance != null && Instance != this)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;

            // The sources are static, so they are set up only once, by the first instance.
            if (Source == null)
            {
                InitializeSource();
            }
        }
    }

    void Start()
    {
        PlayListManager = new PlayListManager();
        // The native player receives this object's name and the name of the callback method below.
        NativeMusicPlayer = new Player(gameObject.name, "OnNativePlayerFinished");
        // Removed again in OnDestroy.
        ContentLoader.OnFetchCompleted += OnContentFetchCompleted;
        PlayDefaultMusic();
    }

    private void OnDestroy()
    {
        ContentLoader.OnFetchCompleted -= OnContentFetchCompleted;
    }

    public void PlayUserPlaylist(bool playUserPlaylist)
    {
        // The flag goes through the same string path as the native callback: it becomes "True" or
        // "False" and Convert.ToBoolean parses it back.
        OnNativePlayerFinished(playUserPlaylist + "");
    }

    void OnContentFetchCompleted(bool isComplete)
    {
        if (isComplete)
        {
            PlayListManager.LoadMusic();
        }
    }

    public void OnNativePlayerFinished(string playNativeMusic)
    {
        // A null string gives false; text other than "True" or "False" makes Convert.ToBoolean
        // throw a FormatException.
        playUserPlaylist = Convert.ToBoolean(playNativeMusic);
        isPlayerStopped = false;
        PlayListManager.UserPlaylistPlaying = Convert.ToBoolean(playNativeMusic);
        // The user playlist is rebuilt from scratch from the native player's stored media files,
        // then playback restarts at the current track.
        PlayListManager.ClearUserPlaylist();

        string[] MediaFilesStorage = NativeMusicPlayer.MediaFilesStorage;

        foreach (string track in MediaFilesStorage)
        {
            PlayListManager.AddTrack(track, true);
        }
        PlayCurrentSong(PlayListManager.GetCurrentTrack());

        if (SettingsViewController.UpdateMusicSectionSettingStateAction != null)
                SettingsViewController.UpdateMusicSectionSettingStateAction();
    }

    public static void PlayPuzzleGroupSound()
    {
        if (Instance != null)
        {
            Instance.PlayOneShotSound(Instance.puzzleCollision);
        }
    }
    public static void PlayCongratulationsSound()
    {
        if (Instance != null)
        {
            Instance.PlayOneShotSound(Instance.CongratulationsSound);
        }
    }
    public static void PlayPuzzlePutToFieldSound()
    {
        // The click sound is skipped while any effect is still playing on SoundsSource, so quick
        // repeated clicks do not stack; the other effects have no such check.
        if (Instance != null && !SoundsSource.isPlaying)
        {
            Instance.PlayOneShotSound(Instance.puzzleClickedSound);
        }
    }
    public static void PlayMagnetSound()
    {
        if (Instance != null)
        {
            Instance.PlayOneShotSound(Instance.MagnetSound);
        }
    }
    public static void PlayMagnetBuySound()
    {
        if (Instance != null)
        {
            Instance.PlayOneShotSound(Instance.MagnetBuySound);
        }
    }
    public static void PlayPigTweakSound()
    {
        if (Instance != null)
        {
            Instance.PlayOneShotSound(Instance.PigTweakSound);
        }
    }
    public void PlayOneShotSound(AudioClip Sound)
    {
        // Muted effects are not played at all.
        if (!SoundsSource.mute)
        {
            SoundsSource.PlayOneShot(Sound);
        }
    }

    void PlayDefaultMusic()
    {
        PlayCurrentSong(PlayListManager.GetCurrentTrack());
    }

    void Update()
    {
        // Auto-advance needs a clip, an unpaused app, no Stop, a finished source, at least one
        // started clip, no mute, no loop and no pending advance. A track that ends while muted
        // stays ended; after unmuting, the next frame advances.
        if (Source.clip != null)
        {
            if (!pausedState)
            {
                if (!isPlayerStopped)
                {
                    if (!Source.isPlaying)
                    {
                        if (initialize)
                        {
                            if (!Source.mute)
                            {
                                if (!Source.loop)
                                {
                                    if (!isCalledNext)
                                    {
                                        isCalledNext = true;
                                        Next();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

    }
    void OnApplicationPause(bool pauseStatus)
    {
        // While the app is paused, Update skips auto-advance.
        pausedState = pauseStatus;
    }

    void PlayCurrentSong(SoundTrackInfo track)
    {
        // Cancels any load still running so only the latest requested track is loaded; it also
        // stops every other coroutine on this component.
        StopAllCoroutines();
        StartCoroutine(_loadLocal(track, true));
    }

    public void Play(AudioClip track)
    {
        // Enables Update's auto-advance from now on.
        initialize = true;
        Source.clip = track;
        Source.Play();
    }

    public void Next()
    {
        if (isPlayerStopped)
        {
            return;
        }

        PlayCurrentSong(PlayListManager.GetNextTrack());
    }

    public void ShowMediaLibrary(float[] nativeRectFrameArray)
    {
        NativeMusicPlayer._ShowMediaLibrary(nativeRectFrameArray);
    }

    public void Stop()
    {
        isPlayerStopped = true;
        Source.Stop();
    }

    public void Play()
    {
        // Plays the clip already on Source and loads no new track.
        isPlayerStopped = false;
        Source.Play();
    }

    public void Prev()
    {
        if (isPlayerStopped)
        {
            return;
        }

        PlayCurrentSong(PlayListManager.GetPreviousTrack());
    }

    public void Mute(bool muteSound)
    {
        Source.mute = muteSound;
        SoundsSource.mute = muteSound;
    }

    public void Loop()
    {
        // Toggled and saved; while loop is on, Update never advances.
        Source.loop = !Source.loop;
        SettingsManager.SetBoolean(SettingsManager.isMusicLoop, Source.loop);
    }

    public void FixDifferentPlayer()
    {
        // If music is unmuted but the stored volume is 0, the default 0.3 is restored through the
        // setter, which also updates Source.volume.
        if (!Source.mute && _MusicVolume == 0f)
        {
            _MusicVolume = 0.3f;
        }
    }
    public void InitializeSource()
    {
        // Music uses the AudioSource already on the GameObject, and effects get a separate one
        // added here, so each has its own volume and mute.
        Source = GetComponent<AudioSource>();
        SoundsSource = gameObject.AddComponent<AudioSource>();
        Source.volume = _MusicVolume;
        SoundsSource.volume = SoundVolume;
        Source.loop = SettingsManager.GetBoolean(SettingsManager.isMusicLoop);

    }

    IEnumerator _loadLocal(SoundTrackInfo _trackInfo, bool needToPlay)
    {
        using (WWW www = new WWW(_trackInfo.LocalStoragePath))
        {
            // Yields each frame until the local file has been read.
            while (!www.isDone)
                yield return www;
            // Accepted only with no error, some bytes read, and either a default track or a byte
            // count equal to the file size on disk; for example, 3,900,000 bytes read from a
            // 4,000,000-byte file is rejected and the next track is tried.
            if ((string.IsNullOrEmpty(www.error) && www.bytesDownloaded > 0) &&
                (_trackInfo.isTrackDefault || www.bytesDownloaded == FileUtils.GetLocalFileSize(_trackInfo.LocalStoragePath)))
            {
                if (Source.isPlaying)
                {
                    Source.Stop();
                }

                try
                {
                    if (track != null)
                    {
                        // The previous clip object is destroyed before the field is overwritten,
                        // so only one loaded clip is kept.
                        DestroyImmediate(track);
                    }

                    try
                    {
                        // Non-3D clip, created in streaming mode.
                        track = www.GetAudioClip(false, true);
                    }
                    catch (Exception exc)
                    {
                        Debug.LogException(exc);
                        // Moving to the next track restarts loading through PlayCurrentSong, which
                        // also cancels this coroutine.
                        PlayCurrentSong(PlayListManager.GetNextTrack());
                        yield break;
                    }

                    if (needToPlay)
                    {
                        Play(track);
                        // Cleared only after a successful start, so Update can request the next
                        // advance when this track ends.
                        isCalledNext = false;
                    }

                }
                catch (Exception) {
                    PlayCurrentSong(PlayListManager.GetNextTrack());
                    yield break;
                }

            }
            else
            {
                PlayCurrentSong(PlayListManager.GetNextTrack());
                yield break;
            }
        }        
    }

    public static bool isMusicEnabled
    {
        get
        {
            // A missing setting counts as enabled; the setter stores the inverse as the muted flag
            // and mutes Source.
            if (!SettingsManager.HasKey(SettingsManager.isMusicMuted))
            {
                return true;
            }

            return !SettingsManager.GetBoolean(SettingsManager.isMusicMuted);
        }
        set
        {
            SettingsManager.SetBoolean(SettingsManager.isMusicMuted, !value);
            Source.mute = !value;
        }
    }


    public static bool isSoundEnabled
    {
        get
        {
            // Same scheme as music, applied to the effects source.
            if (!SettingsManager.HasKey(SettingsManager.isSoundMuted))
            {
                return true;
            }

            return !SettingsManager.GetBoolean(SettingsManager.isSoundMuted);
        }
        set
        {
            SettingsManager.SetBoolean(SettingsManager.isSoundMuted, !value);
            SoundsSource.mute = !value;
        }
    }


    public static void SetMusicVolume(float volume)
    {
        // Goes through the _MusicVolume setter, so it saves the value and writes Source.volume,
        // which needs InitializeSource to have run.
        _MusicVolume = volume;
    }

    public static float MusicVolume
    {
        get { return _MusicVolume; }
    }

    static float _MusicVolume
    {
        get
        {
            // The default of 0.3 is written the first time it is read.
            if (!SettingsManager.HasKey(SettingsManager.volumeMusic))
            {
                SettingsManager.SetFloat(SettingsManager.volumeMusic, 0.3f);
            }

            // When music is muted, the stored volume is overwritten with 0: a saved 0.8 becomes 0,
            // and after unmuting FixDifferentPlayer sets 0.3 rather than 0.8.
            if (SettingsManager.GetBoolean(SettingsManager.isMusicMuted))
            {
                SettingsManager.SetFloat(SettingsManager.volumeMusic, 0f);
                return SettingsManager.GetFloat(SettingsManager.volumeMusic);
            }

            return SettingsManager.GetFloat(SettingsManager.volumeMusic);

        }
        set
        {
            SettingsManager.SetFloat(SettingsManager.volumeMusic, value);
            Source.volume = value;
        }
    }
    
    public static float SoundVolume
    {
        get
        {
            // Effects default to full volume, 1, written on the first read.
            if (!SettingsManager.HasKey(SettingsManager.volumeSound))
            {
                SettingsManager.SetFloat(SettingsManager.volumeSound, 1f);
            }

            return SettingsManager.GetFloat(SettingsManager.volumeSound);
        }
        set
        {
            SettingsManager.SetFloat(SettingsManager.volumeSound, value);
            SoundsSource.volume = value;
        }
    }
}
