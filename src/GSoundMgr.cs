/*
 * Plays short sound effects through a pool of AudioSource slots, and background music through a
 * separate player, all on one GameObject built in Init. A slot is free while isValid is true.
 * PlaySound takes the first free slot, or adds an AudioSource when every slot is busy. Each slot
 * counts down its clip length in unscaled time and frees itself when the count ends. Init must run
 * first, because it builds the pool and subscribes OnUpdate, which drives both the slot countdowns
 * and the background track timer. The background methods return early until
 * CreateBackgroundMusicPlayer has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GSoundMgr
{
    /// <summary>
    /// Shared instance; the constructor sets nothing up, so Init is what makes it usable.
    /// </summary>
    public static GSoundMgr I = new GSoundMgr();

    /// <summary>
    /// The one sound that PlaySound will not start again while a slot is already playing it.
    /// </summary>
    const string ONLY_ONE_EXIT = "sound_stone_break";
    /// <summary>
    /// Only the starting pool size; FindValidSoundAudioSource can add slots beyond it.
    /// </summary>
    public int DEF_SOUND_SOURCE_AMOUNT = 8;
    /// <summary>
    /// One pool slot: an AudioSource plus a countdown that frees the slot when its clip should have
    /// ended.
    /// </summary>
    private class SoundSource
    {
        public string SoundName;
        public AudioSource audioSource;
        /// <summary>
        /// True means the slot can take a new sound.
        /// </summary>
        public bool isValid = true;
        /// <summary>
        /// Seconds of play left; -1 means no countdown is running.
        /// </summary>
        private float soundLength = -1f;
        /// <summary>
        /// While set, Update skips the countdown, so a paused clip keeps its remaining time.
        /// </summary>
        private bool isSuspend;

        public SoundSource()
        {
        }

        /// <summary>
        /// soundLength is not reset here, but Update returns early once isValid is true, and Play
        /// resets it before the next use. isSuspend is also left as is, so a slot paused by
        /// SuspendAllSound will still wait for Resume after its next Play.
        /// </summary>
        public void Dispose()
        {
            if (null != audioSource)
            {
                audioSource.Stop();
                audioSource.clip = null;
            }
            isValid = true;
        }

        public void Update()
        {
            if (isValid || isSuspend)
            {
                return;
            }

            // Example: a 1.5 s clip at 60 frames per second frees its slot after about 90 updates.
            // Unscaled time keeps the countdown running when Time.timeScale is 0.
            if (soundLength > 0)
            {
                soundLength -= UnityEngine.Time.unscaledDeltaTime;
                if (soundLength <= 0)
                {
                    if (null != audioSource)
                    {
                        audioSource.clip = null;
                    }
                    isValid = true;
                    soundLength = -1;
                }
            }
        }

        /// <summary>
        /// A repeated call does nothing, so only the first pause takes effect.
        /// </summary>
        public void Suspend()
        {
            if (!isSuspend)
            {
                isSuspend = true;
                if (null != audioSource)
                {
                    audioSource.Pause();
                }
            }
        }

        /// <summary>
        /// Playback restarts only if a clip is still attached.
        /// </summary>
        public void Resume()
        {
            if (isSuspend)
            {
                isSuspend = false;
                if (audioSource.clip != null)
                {
                    audioSource.Play();
                }
            }
        }

        public void Play(string sound, float volume = 1f)
        {
            if (null != audioSource)
            {
                audioSource.clip = null;
            }
            // The slot is marked busy only once its clip has loaded, so a sound that fails to load
            // leaves it free.
            soundLength = -1f;

            AudioClip audioClip;
            if (sound == "sound_btn_touch")
            {
                // The button touch sound goes through LoadMainAssetPermanent; every other sound
                // uses LoadMainAsset.
                audioClip = ResourceEx.LoadMainAssetPermanent(sound, false) as AudioClip;
            }
            else
            {
                audioClip = ResourceEx.LoadMainAsset(sound, false) as AudioClip;

            }
            if (null != audioClip && null != audioSource)
            {
                isValid = false;
                audioSource.clip = audioClip;
                audioSource.volume = volume;

                SoundName = sound;

                soundLength = audioClip.length;
                // A suspended slot keeps its clip and countdown, and Resume starts it later.
                if (!isSuspend)
                {
                    audioSource.Play();
                }
            }
        }
    }


    private List<SoundSource> soundSources;

    private VolumeFade volumeFadeout;

    private GameObject gameObject;
    /// <summary>
    /// Sets the pool size, creates the host object with an AudioListener and one AudioSource per
    /// slot, then hooks OnUpdate.
    /// </summary>
    public void Init(int sourceAmount)
    {
        DEF_SOUND_SOURCE_AMOUNT = sourceAmount;
        gameObject = new GameObject("SoundMgr");
        gameObject.transform.position = new Vector3(-100000f, -100000f, -100000f);
        gameObject.AddComponent<AudioListener>();

        soundSources = new List<SoundSource>();
        for (int i = 0; i < DEF_SOUND_SOURCE_AMOUNT; ++i)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            
            SoundSource soundSource = new SoundSource();
            soundSource.audioSource = source;
            soundSources.Add(soundSource);
        }

        // Without this subscription, no slot would free itself and background tracks would never
        // advance.
        GameRootBehaviour.I.OnUpdateEvents += OnUpdate;
    }

    /// <summary>
    /// Afterwards soundSources is null, so PlaySound and the bulk slot methods do nothing until
    /// Init runs again.
    /// </summary>
    public void Cleanup()
    {
        DestroyBackgroundMusicPlayer();
        backgroundMusicPlayer = null;
        volumeFadeout = null;
        if (null != soundSources)
        {
            for (int i = 0; i < soundSources.Count; ++i)
            {
                soundSources[i].Dispose();
            }
            soundSources = null;
        }

        GameRootBehaviour.I.OnUpdateEvents -= OnUpdate;
    }

    /// <summary>
    /// 暂时关闭音效播放，不影响背景音乐
    /// </summary>
    public void TurnSound(bool enable)
    {
        // Only new PlaySound calls are blocked; sounds already playing go on.
        enablePlaySound = enable;
    }

    private void OnUpdate()
    {
        UpdateBackgroundMusic();
        UpdateSoundSource();
    }

    private bool enablePlaySound = true;
    /// <summary>
    /// The volume is read when the call is made, so a later SetVolume does not change sounds
    /// already playing.
    /// </summary>
    public void PlaySound(string soundName)
    {
        if (null == soundSources || !enablePlaySound)
        {
            return;
        }
        // ONLY_ONE_EXIT is skipped when a playing slot already plays it, so that sound does not
        // stack.
        if (soundName.Equals(ONLY_ONE_EXIT))
        {
            if (HasOnlySound())
            {
                return;
            }
        }
        // When no slot is free, the pool grows, and the added AudioSources stay on the host.
        SoundSource source = FindValidSoundAudioSource();
        if (null != source)
        {
            source.Play(soundName, curVolume);
        }
    }

    public void StopAllSound()
    {
        if (null != soundSources)
        {
            for (int i = 0; i < soundSources.Count; ++i)
            {
                soundSources[i].Dispose();
            }
        }
    }

    public void SuspendAllSound()
    {
        if (null != soundSources)
        {
            for (int i = 0; i < soundSources.Count; ++i)
            {
                soundSources[i].Suspend();
            }
        }
    }

    public void ResumeAllSound()
    {
        if (null != soundSources)
        {
            for (int i = 0; i < soundSources.Count; ++i)
            {
                soundSources[i].Resume();
            }
        }
    }

    private void UpdateSoundSource()
    {
        if (null != soundSources)
        {
            for (int i = 0; i < soundSources.Count; ++i)
            {
                soundSources[i].Update();
            }
        }
    }

    /// <summary>
    /// isPlaying is checked rather than isValid, so a suspended slot holding this sound does not
    /// block a new one.
    /// </summary>
    private bool HasOnlySound()
    {
        if (null != soundSources)
        {
            for (int i = 0; i < soundSources.Count; ++i)
            {
                // True when any playing slot holds ONLY_ONE_EXIT.
                if (soundSources[i].audioSource.isPlaying && soundSources[i].SoundName.Equals(ONLY_ONE_EXIT))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first free slot in list order. If every slot is busy, it appends a new slot with
    /// its own AudioSource.
    /// </summary>
    private SoundSource FindValidSoundAudioSource()
    {

        for (int i = 0; i < soundSources.Count; ++i)
        {
            if (soundSources[i].isValid)
            {
                return soundSources[i];
            }
        }
        AudioSource source = gameObject.AddComponent<AudioSource>();
        SoundSource soundSource = new SoundSource();
        soundSource.audioSource = source;
        soundSources.Add(soundSource);
        return soundSource;


    }

    #region 背景音乐

    private AudioSource backgroundMusicPlayer;
    private string curBackgroundMusic;
    private string[] backgroundMusics;
    /// <summary>
    /// Seconds left in the current track; at 0 or below the timer is stopped.
    /// </summary>
    private float curBackgroundMusicLength = -1f;
    /// <summary>
    /// Whether background music should play. StopPlayBackgroundMusic also clears it.
    /// </summary>
    private bool isBackgroundTrunOn = true;

    /// <summary>
    /// 初始化背景音乐
    /// </summary>
    public void CreateBackgroundMusicPlayer(bool isBackgroundTrunOn = true)
    {
        // Each call adds another AudioSource and VolumeFade to the host and replaces the
        // references to them.
        backgroundMusicPlayer = gameObject.AddComponent<AudioSource>();
        volumeFadeout = gameObject.AddComponent<VolumeFade>();
        volumeFadeout.audioSource = backgroundMusicPlayer;
        
        this.isBackgroundTrunOn = isBackgroundTrunOn;
    }

    /// <summary>
    /// 销毁背景音乐
    /// </summary>
    public void DestroyBackgroundMusicPlayer()
    {
        // The AudioSource and VolumeFade components stay on the host; only the references are
        // dropped.
        if (null != backgroundMusicPlayer)
        {
            StopPlayBackgroundMusic();
            backgroundMusicPlayer = null;
        }
    }

    /// <summary>
    /// 打开背景音乐
    /// </summary>
    public void TurnOnBackgroundMusic()
    {
        if (null == backgroundMusicPlayer)
        {
            return;
        }

        // If music is already on, this returns, so the current track keeps playing rather than
        // restarting.
        if (isBackgroundTrunOn)
        {
            return;
        }

        isBackgroundTrunOn = true;

        // Picks a new random track rather than resuming the stopped one.
        PlayBackgroundMusic();
    }

    /// <summary>
    /// 关闭背景音乐
    /// </summary>
    public void TurnOffBackgroundMusic()
    {
        if (null == backgroundMusicPlayer)
        {
            return;
        }

        if (!isBackgroundTrunOn)
        {
            return;
        }

        isBackgroundTrunOn = false;

        StopPlayBackgroundMusic();
    }

    /// <summary>
    /// 设置背景音乐，并播放
    /// </summary>
    public void SetBackgroundMusic(string music)
    {
        // With a single track, each random pick returns that same track, so it repeats when it
        // ends.
        SetBackgroundMusics(new string[] { music });
    }

    /// <summary>
    /// 设置一组背景音乐，随机播放列表中的背景音乐
    /// </summary>
    public void SetBackgroundMusics(string[] musics)
    {
        if (null == backgroundMusicPlayer)
        {
            return;
        }
        backgroundMusics = musics;
        // While music is off, the list is only stored; the next TurnOnBackgroundMusic plays from
        // it.
        if (isBackgroundTrunOn)
        {
            ChangeBackgroundMusic();
        }
    }

    /// <summary>
    /// 逐渐关闭背景音乐
    /// </summary>
    public void Fadeout(Action onFinish = null)
    {
        if (null != volumeFadeout)
        {
            // curBgVolume is not changed here, so the next track still starts at curBgVolume.
            volumeFadeout.FadeOut(0, 1f, onFinish);
        }
    }

    float curVolume = 1f;
    float curBgVolume = 1f;//背景音乐的声音
    //设置特殊音效的声音大小
    public void SetVolume(float volume)
    {
        curVolume = volume;
    }

    //设置背景音效的声音大小
    public void SetBgVolume(float volume)
    {
        if (null == volumeFadeout)
        {
            return;
        }
        // Stored so that each later track starts at this volume.
        curBgVolume = volume;
        volumeFadeout.FadeOut(volume, 1f, null);
    }

    private void UpdateBackgroundMusic()
    {
        if (!isBackgroundTrunOn)
        {
            return;
        }

        if (curBackgroundMusicLength <= 0)
        {
            return;
        }

        // Example: for a 120 s track, the next track is picked once the unscaled frame times add
        // up to 120 s.
        curBackgroundMusicLength -= UnityEngine.Time.unscaledDeltaTime;
        if (curBackgroundMusicLength <= 0)
        {
            ChangeBackgroundMusic();
        }
    }

    private void StopPlayBackgroundMusic()
    {
        curBackgroundMusicLength = 0;
        isBackgroundTrunOn = false;
        curBackgroundMusic = string.Empty;
        backgroundMusicPlayer.Stop();
        backgroundMusicPlayer.clip = null;
    }

    private void ChangeBackgroundMusic()
    {
        if (null == curBackgroundMusic)
        {
            PlayBackgroundMusic();
            return;
        }

        PlayBackgroundMusic();
    }

    private void PlayBackgroundMusic()
    {
        if (null == backgroundMusics || backgroundMusics.Length == 0)
        {
            return;
        }

        // The pick can return the track that just played.
        string nextBgMusic = backgroundMusics[global::Mars.Core.RandomEx.I.Next(backgroundMusics.Length)];
        curBackgroundMusic = nextBgMusic;
        AudioClip audioClip = ResourceEx.LoadMainAsset(nextBgMusic, false) as AudioClip;

        backgroundMusicPlayer.clip = audioClip;
        backgroundMusicPlayer.volume = curBgVolume;
        // A track that fails to load leaves the length at 0, so no next track is timed.
        curBackgroundMusicLength = null != audioClip ? audioClip.length : 0;

        // Play is called even when the clip failed to load.
        backgroundMusicPlayer.Play();
    }

    #endregion
}
