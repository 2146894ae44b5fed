/*
 * Builds file locations: the content file under streaming assets, fixed once when the type loads,
 * and the progress file and music folder under persistent data, recomputed on each read.
 */
using System.IO;
using UnityEngine;

namespace DLC
{
    public static class URLManager
    {
        public static string ContentUrl = Path.Combine(Application.streamingAssetsPath, "content.xml");

        public static string ProgressStoragePath
        {
            get { return Path.Combine(Application.persistentDataPath, "progress.xml"); }
        }

        public static string MusicStoragePath
        {
            get { return Path.Combine(Application.persistentDataPath, "Music"); }
        }
    }
}
