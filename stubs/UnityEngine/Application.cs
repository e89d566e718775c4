// Stand-in for UnityEngine.Application: the player's platform, data folder and opened links.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer, Android, IPhonePlayer }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Unknown }

    public static class Application
    {
        /// <summary>The links that OpenURL was asked to open (nothing is opened on this machine).</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static string persistentDataPath
        {
            get
            {
                // Unity picks its own path for each app; here the path comes from GAME_DATA_DIR or
                // a folder in the user's home.
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".match3-game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>
        /// Fixed to Android, unlike Unity, which reports the platform that is running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static string bundleIdentifier = "com.example.match3";
        public static SystemLanguage systemLanguage = SystemLanguage.ChineseSimplified;
        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("OpenURL " + url);
        }
    }
}
