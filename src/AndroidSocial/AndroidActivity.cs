/*
 * Reads the static currentActivity field of Unity's Android player class; the class handle is
 * disposed, and the returned activity is left to the caller.
 */
using UnityEngine;

public class AndroidActivity
{
    public static AndroidJavaObject getCurrentActivity()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
}
