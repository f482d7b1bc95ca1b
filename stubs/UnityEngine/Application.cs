// Stand-in for UnityEngine.Application (with RuntimePlatform and SystemLanguage): the platform is
// LinuxPlayer; systemLanguage comes from the LANG environment variable at each call (de German, fr
// French, it Italian, pt Portuguese, es Spanish, nl Dutch, sk Slovak, otherwise English); Quit()
// sets quitRequested, which the host reads to end.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        OSXWebPlayer,
        WindowsWebPlayer,
        WindowsEditor,
        LinuxPlayer
    }

    public enum SystemLanguage
    {
        Dutch,
        English,
        French,
        German,
        Italian,
        Portuguese,
        Slovak,
        Spanish
    }

    public static class Application
    {
        public static bool quitRequested;

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static SystemLanguage systemLanguage
        {
            get
            {
                var lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant();
                switch (lang.Length >= 2 ? lang.Substring(0, 2) : lang)
                {
                    case "de": return SystemLanguage.German;
                    case "fr": return SystemLanguage.French;
                    case "it": return SystemLanguage.Italian;
                    case "pt": return SystemLanguage.Portuguese;
                    case "es": return SystemLanguage.Spanish;
                    case "nl": return SystemLanguage.Dutch;
                    case "sk": return SystemLanguage.Slovak;
                    default: return SystemLanguage.English;
                }
            }
        }

        public static void Quit()
        {
            quitRequested = true;
        }
    }
}
