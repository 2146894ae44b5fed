/*
 * Asks a native Android helper, built anew on each call, whether the user is signed in to Google
 * Play, and releases the Java reference afterward.
 */
using UnityEngine;

namespace AndroidSocial
{
    public class GooglePlay
    {
        public static bool IsUserLoginedInGP()
        {
            using (AndroidJavaObject userStatusInGP = new AndroidJavaObject("com.usergpstatus.UserStatusInGP"))
            {
                return userStatusInGP.Call<bool>("isUserLoginedToGP", new object[] { AndroidActivity.getCurrentActivity() });
            }
        }

    }
}
