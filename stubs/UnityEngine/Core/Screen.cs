// Stand-in for UnityEngine.Screen and UnityEngine.Application (Unity engine): a fixed landscape
// screen, orientation flags, the system language from GAME_LANGUAGE (English by default) and a
// desktop player platform.
using System;

namespace UnityEngine
{
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, ChineseSimplified = 40 }

    public static class Screen
    {
        public static int width { get { return orientation == ScreenOrientation.Portrait ? 750 : 1334; } }
        public static int height { get { return orientation == ScreenOrientation.Portrait ? 1334 : 750; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        // Set by the scripts; nothing turns the screen here, so nothing reads them.
        public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait, autorotateToPortraitUpsideDown;
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage
        {
            get
            {
                var s = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
                return Enum.TryParse(s, true, out SystemLanguage l) ? l : SystemLanguage.English;
            }
        }
    }
}
