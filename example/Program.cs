/*
 * Builds the setup by hand after loading the scene: a camera, the content loader, two objects that
 * each pair an AudioSource with a music script, and the ads manager. It then steps 60 frames of
 * 0.1 s each and logs the music player's clip and playing state every tenth frame.
 */
using Ads;
using DLC;
using UnityEngine;
using UnityEngine.SceneManagement;

// The engine's part: the scene "game" with the objects it holds, and some seconds of frames.
public static class Program
{
    public static void Main()
    {
        // Loading before anything is created keeps the new objects from being destroyed by the
        // load.
        SceneManager.LoadScene("game");
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("ContentLoader").AddComponent<ContentLoader>();
        GameObject music = new GameObject("MusicPlayer");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicPlayer>();
        GameObject background = new GameObject("BackgroundMusicSource");
        background.AddComponent<AudioSource>();
        background.AddComponent<BackgroundMusicSource>();
        new GameObject("AdsManager").AddComponent<AdsManager>();
        for (int frame = 1; frame <= 60; frame++)
        {
            Engine.Step(0.1f);
            if (frame % 10 == 0)
            {
                // frame / 10f turns the frame count into simulated seconds, so frame 30 prints
                // 3.0.
                Debug.Log(string.Format("{0:0.0} s: music {1} playing {2}", frame / 10f, MusicPlayer.Source.clip.name, MusicPlayer.Source.isPlaying));
            }
        }
    }
}
