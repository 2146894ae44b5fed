/*
 * Drives MusicPlayer through the engine. Each test builds a player on a new GameObject with an
 * AudioSource and lets it start for 0.2 seconds, then checks playlist order, the user media
 * library, downloaded tracks, saved settings and one-shot sounds through the static Source and
 * SoundsSource. The constructor points persistentDataPath at a new temporary folder, so the
 * MediaLibrary folder created under it starts empty in every test.
 */
using System.IO;
using DLC;
using UnityEngine;
using Xunit;

public class MusicTests : EngineTest
{
    private static string DefaultTrack
    {
        get { return Path.Combine(Application.streamingAssetsPath, "Music", "default_1.wav"); }
    }

    public MusicTests()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    }

    private MusicPlayer StartPlayer()
    {
        GameObject gameObject = Make("MusicPlayer");
        gameObject.AddComponent<AudioSource>();
        MusicPlayer player = gameObject.AddComponent<MusicPlayer>();
        Run(0.2f);
        return player;
    }

    /// <summary>
    /// Gives the name of the clip in play, or null when the source is stopped, so assertions
    /// compare track names directly.
    /// </summary>
    private static string Playing
    {
        get { return MusicPlayer.Source.isPlaying ? MusicPlayer.Source.clip.name : null; }
    }

    [Fact]
    public void PlaysTheDefaultPlaylistAndMovesOn()
    {
        MusicPlayer player = StartPlayer();
        Assert.Equal("default_1", Playing);
        // default_1 is expected to end within 2.2 seconds, and the player then moves on to
        // default_2 by itself.
        Run(2.2f);
        Assert.Equal("default_2", Playing);
        // Next from default_2 wraps to default_1, and Prev from default_1 wraps back to default_2.
        player.Next();
        Run(0.2f);
        Assert.Equal("default_1", Playing);
        player.Prev();
        Run(0.2f);
        Assert.Equal("default_2", Playing);

        // While stopped, Next starts nothing and leaves no other track selected: Play afterwards
        // resumes default_2.
        player.Stop();
        player.Next();
        Run(3);
        Assert.Null(Playing);
        player.Play();
        Assert.Equal("default_2", Playing);
    }

    [Fact]
    public void UserPlaylistPlaysThePickedFilesAndSkipsAMissingOne()
    {
        string library = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "MediaLibrary")).FullName;
        File.Copy(DefaultTrack, Path.Combine(library, "a_gone.wav"));
        File.Copy(DefaultTrack, Path.Combine(library, "b_picked.wav"));
        MusicPlayer player = StartPlayer();

        // The library is opened first and a_gone.wav is deleted afterwards, so the picked list
        // names a file that no longer exists; b_picked.wav must play in its place.
        player.ShowMediaLibrary(new float[4]);
        File.Delete(Path.Combine(library, "a_gone.wav"));
        Run(0.3f);
        Assert.True(player.UserPlaylistPlaying);
        Assert.Equal("b_picked", Playing);

        // Turning the user playlist off returns to the default playlist at its first track.
        player.PlayUserPlaylist(false);
        Run(0.2f);
        Assert.Equal("default_1", Playing);
    }

    [Fact]
    public void DownloadedMusicJoinsAfterTheContentFetch()
    {
        // The track is placed in the music storage folder before ContentLoader runs. Prev from
        // default_1 is expected to wrap to it, so downloaded tracks come after the default ones.
        Directory.CreateDirectory(URLManager.MusicStoragePath);
        File.Copy(DefaultTrack, Path.Combine(URLManager.MusicStoragePath, "downloaded.wav"));
        Make("ContentLoader").AddComponent<ContentLoader>();
        MusicPlayer player = StartPlayer();
        player.Prev();
        Run(0.2f);
        Assert.Equal("downloaded", Playing);
    }

    [Fact]
    public void SettingsAreSaved()
    {
        MusicPlayer player = StartPlayer();
        // Disabling music mutes the source and reports MusicVolume as 0. Re-enabling it and
        // calling FixDifferentPlayer brings back 0.3.
        MusicPlayer.isMusicEnabled = false;
        Assert.True(MusicPlayer.Source.mute);
        Assert.Equal(0f, MusicPlayer.MusicVolume);
        MusicPlayer.isMusicEnabled = true;
        player.FixDifferentPlayer();
        Assert.Equal(0.3f, MusicPlayer.MusicVolume);
        MusicPlayer.SoundVolume = 0.5f;
        Assert.Equal(0.5f, SettingsManager.GetFloat(SettingsManager.volumeSound));

        // The player is destroyed and rebuilt, and the new one must read loop and both volumes
        // back. The last Loop call and the SoundVolume reset undo these settings for later tests.
        player.Loop();
        Object.DestroyImmediate(player.gameObject);
        player = StartPlayer();
        Assert.True(MusicPlayer.Source.loop);
        Assert.Equal(0.3f, MusicPlayer.Source.volume);
        Assert.Equal(0.5f, MusicPlayer.SoundsSource.volume);
        player.Loop();
        MusicPlayer.SoundVolume = 1f;
    }

    [Fact]
    public void SoundEffectsPlayAsOneShotsUnlessMuted()
    {
        MusicPlayer player = StartPlayer();
        // The private puzzleCollision field gets a clip from Resources, so PlayPuzzleGroupSound
        // has something to play.
        SetSerialized(player, "puzzleCollision", Resources.Load("Music/main_theme_android"));
        player.Mute(true);
        MusicPlayer.PlayPuzzleGroupSound();
        Assert.False(MusicPlayer.SoundsSource.isPlaying);
        player.Mute(false);
        MusicPlayer.PlayPuzzleGroupSound();
        Assert.True(MusicPlayer.SoundsSource.isPlaying);
    }

    [Fact]
    public void BackgroundMusicSourceGetsItsClip()
    {
        GameObject gameObject = Make("BackgroundMusicSource");
        gameObject.AddComponent<AudioSource>();
        gameObject.AddComponent<BackgroundMusicSource>();
        // One step is enough for the component to assign main_theme_android.
        Engine.Step(0.1f);
        Assert.Equal("main_theme_android", BackgroundMusicSource.Source().clip.name);
    }
}
