/*
 * Checks GSoundMgr's pooled effect sources and its background music player, stepping EngineLoop in
 * 0.05-second frames. StartSound builds an inactive GameRoot with a UILowestCanvas child and adds
 * GameRootBehaviour before activating the root, so the behaviour starts with that canvas already
 * in place. Only after that does it create the manager and give it its initial number of sources.
 * Each test ends with Cleanup, and Dispose then releases the network manager singleton.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// GSoundMgr runs on GameRootBehaviour's update event.
[Collection("Engine")]
public class SoundTests : IDisposable
{
    // The script root's network manager joins the connection's static events at each start.
    public void Dispose()
    {
        NetLib.NetworkMgr.I.Dispose();
    }

    static GSoundMgr StartSound(int sources)
    {
        EngineLoop.Reset();
        var root = new GameObject("GameRoot");
        root.SetActive(false);
        var lowest = new GameObject("UILowestCanvas", typeof(RectTransform));
        lowest.AddComponent<Canvas>();
        lowest.transform.SetParent(root.transform, false);
        root.AddComponent<GameRootBehaviour>();
        root.SetActive(true);
        var mgr = new GSoundMgr();
        mgr.Init(sources);
        return mgr;
    }

    static void Run(float seconds)
    {
        // Run(0.5f) steps about ten frames; rounding as t accumulates can shift the count by one.
        for (float t = 0; t < seconds; t += 0.05f)
            EngineLoop.Tick(0.05f);
    }

    static AudioSource[] Sources()
    {
        // The pool's sources are components on the SoundMgr object, in the order they were added,
        // so a source added by growth comes last.
        return GameObject.Find("SoundMgr").GetComponents<AudioSource>();
    }

    [Fact]
    public void GSoundMgrPlaysOnFreeSourcesAndGrowsWhenFull()
    {
        var mgr = StartSound(2);
        Assert.NotNull(GameObject.Find("SoundMgr").GetComponent<AudioListener>());
        mgr.PlaySound("sound_stone_break");
        // After playing the same clip twice, only one source is playing.
        mgr.PlaySound("sound_stone_break");
        Assert.Equal(1, Sources().Count(s => s.isPlaying));
        mgr.SetVolume(0.5f);
        mgr.PlaySound("sound_btn_touch");
        mgr.PlaySound("sound_btn_touch");
        // After two btn_touch calls the pool has grown to three. The new source takes the 0.5
        // volume that was set just before it was created.
        Assert.Equal(3, Sources().Length);
        Assert.Equal(0.5f, Sources()[2].volume);
        Assert.Equal("sound_btn_touch", Sources()[2].clip.name);

        mgr.SuspendAllSound();
        Assert.Equal(0, Sources().Count(s => s.isPlaying));
        Run(0.5f);
        mgr.ResumeAllSound();
        // Resume restarts all three sources; the half second spent suspended must not let them
        // end.
        Assert.Equal(3, Sources().Count(s => s.isPlaying));
        // The short clips end and free their slots; the long one still plays.
        Run(0.3f);
        Assert.Equal(1, Sources().Count(s => s.isPlaying));
        mgr.PlaySound("sound_btn_touch");
        // A freed slot is reused instead of the pool growing past three.
        Assert.Equal(3, Sources().Length);

        mgr.TurnSound(false);
        mgr.PlaySound("sound_btn_touch");
        mgr.TurnSound(true);
        // The call made while sound was off started nothing. The two sources playing are the long
        // clip and the one started after the slots freed.
        Assert.Equal(2, Sources().Count(s => s.isPlaying));
        mgr.StopAllSound();
        Assert.Equal(0, Sources().Count(s => s.isPlaying));
        mgr.Cleanup();
    }

    [Fact]
    public void GSoundMgrLoopsFadesAndTurnsBackgroundMusic()
    {
        var mgr = StartSound(1);
        mgr.CreateBackgroundMusicPlayer();
        // The music source is added after the pooled one, so with a pool of one it sits at index
        // 1.
        AudioSource music = Sources()[1];
        mgr.SetBackgroundMusics(new[] { "sound_stone_break", "sound_btn_touch" });
        Assert.True(music.isPlaying);
        // When the track ends another one is picked and played.
        Run(1.1f);
        Assert.True(music.isPlaying);

        mgr.TurnOffBackgroundMusic();
        Assert.False(music.isPlaying);
        Assert.Null(music.clip);
        mgr.SetBackgroundMusic("sound_stone_break");
        // While music is off, SetBackgroundMusic stores the track without playing it;
        // TurnOnBackgroundMusic then plays that track.
        Assert.False(music.isPlaying);
        mgr.TurnOnBackgroundMusic();
        Assert.Equal("sound_stone_break", music.clip.name);

        mgr.SetBgVolume(0.4f);
        Run(0.5f);
        // SetBgVolume fades toward 0.4 rather than jumping: after half a second the volume is
        // still between the two ends, and after about 1.1 s it is exactly 0.4.
        Assert.InRange(music.volume, 0.5f, 0.9f);
        Run(0.6f);
        Assert.Equal(0.4f, music.volume);

        bool finished = false;
        // Fadeout brings the volume to zero within about a second and then runs the callback.
        mgr.Fadeout(() => finished = true);
        Run(1.1f);
        Assert.True(finished);
        Assert.Equal(0f, music.volume);

        // A track that can't be loaded plays nothing, then and on later frames.
        mgr.SetBackgroundMusic("missing");
        Run(0.1f);
        Assert.False(music.isPlaying);

        mgr.Cleanup();
        Assert.False(music.isPlaying);
        // After Cleanup, effect calls start no source.
        mgr.PlaySound("sound_btn_touch");
        Assert.Equal(0, Sources().Count(s => s.isPlaying));
    }
}
