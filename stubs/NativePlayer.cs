// Stand-in for the device's music library (NativePlayer.Player): the audio files in the folder
// MediaLibrary under Application.persistentDataPath are taken as the user's pick.
using System;
using System.IO;
using UnityEngine;

namespace NativePlayer
{
    public class Player
    {
        private readonly string gameObjectName;
        private readonly string callbackMethod;
        public string[] MediaFilesStorage = new string[0];

        public Player(string gameObjectName, string callbackMethod)
        {
            this.gameObjectName = gameObjectName;
            this.callbackMethod = callbackMethod;
        }

        public void _ShowMediaLibrary(float[] rect)
        {
            string folder = Path.Combine(Application.persistentDataPath, "MediaLibrary");
            MediaFilesStorage = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.wav") : new string[0];
            Array.Sort(MediaFilesStorage);
            GameObject.Find(gameObjectName).SendMessage(callbackMethod, "True");
        }
    }
}
