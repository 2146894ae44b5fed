/*
 * Keeps a main and a user playlist of track paths, with one position shared by both. The
 * constructor fills the main list with the built-in music files, sorted by path. LoadMusic appends
 * sorted files from the music storage folder that the main list lacks, and returns early if that
 * folder is absent. Move uses the user list only while UserPlaylistPlaying is set and that list
 * has tracks; otherwise it uses the main list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DLC;
using UnityEngine;

public class SoundTrackInfo
{
    public string LocalStoragePath;
    public bool isTrackDefault;

    public SoundTrackInfo(string LocalStoragePath, bool isTrackDefault)
    {
        this.LocalStoragePath = LocalStoragePath;
        this.isTrackDefault = isTrackDefault;
    }
}

public class PlayListManager
{
    private readonly List<SoundTrackInfo> MainPlaylist = new List<SoundTrackInfo>();
    private readonly List<SoundTrackInfo> UserPlaylist = new List<SoundTrackInfo>();
    private int position = 0;

    public bool UserPlaylistPlaying;

    public PlayListManager()
    {
        string[] files = Directory.GetFiles(Path.Combine(Application.streamingAssetsPath, "Music"));
        Array.Sort(files);
        foreach (string file in files)
        {
            MainPlaylist.Add(new SoundTrackInfo(file, true));
        }
    }

    public void AddTrack(string path, bool toUserPlaylist)
    {
        (toUserPlaylist ? UserPlaylist : MainPlaylist).Add(new SoundTrackInfo(path, false));
    }

    public void ClearUserPlaylist()
    {
        UserPlaylist.Clear();
        position = 0;
    }

    public void LoadMusic()
    {
        if (!Directory.Exists(URLManager.MusicStoragePath))
        {
            return;
        }
        string[] files = Directory.GetFiles(URLManager.MusicStoragePath);
        Array.Sort(files);
        foreach (string file in files)
        {
            if (!MainPlaylist.Exists(track => track.LocalStoragePath == file))
            {
                AddTrack(file, false);
            }
        }
    }

    public SoundTrackInfo GetCurrentTrack()
    {
        return Move(0);
    }

    public SoundTrackInfo GetNextTrack()
    {
        return Move(1);
    }

    public SoundTrackInfo GetPreviousTrack()
    {
        return Move(-1);
    }

    private SoundTrackInfo Move(int step)
    {
        List<SoundTrackInfo> playlist = UserPlaylistPlaying && UserPlaylist.Count > 0 ? UserPlaylist : MainPlaylist;
        // Adding Count keeps the result non-negative when stepping back: position 0 of 5 gives
        // (0-1+5)%5 = 4. Because the position is shared, after a switch it is wrapped into the
        // other list. An empty main list throws DivideByZeroException.
        position = (position + step + playlist.Count) % playlist.Count;
        return playlist[position];
    }
}
