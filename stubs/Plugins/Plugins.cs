// Stand-ins for three native device plug-ins (global namespace), written for this project:
// iOSHapticFeedback (prints the feedback), IsAppInstalled (no app is installed here) and
// PreciseLocale (reads the machine's locale from LC_ALL, then LANG).
using System;

public class iOSHapticFeedback {
    public enum iOSFeedbackType { ImpactLight, Success }

    public static iOSHapticFeedback Instance { get; } = new iOSHapticFeedback();

    public void Trigger(iOSFeedbackType type) => Console.WriteLine("[haptic] " + type);
}

public static class IsAppInstalled {
    public static bool IsFBInstalled() => false;
    public static bool IsTwitterInstalled() => false;
    public static bool IsInstagramInstalled() => false;
}

public static class PreciseLocale {
    /// <summary>"ru" for ru_RU.UTF-8; "en" when no locale (or C / POSIX) is set.</summary>
    public static string GetLanguage() => Parts().lang;

    /// <summary>"ru_RU" for ru_RU.UTF-8; "en_US" when no locale is set.</summary>
    public static string GetLanguageID() {
        var (lang, region) = Parts();
        return region == "" ? lang : lang + "_" + region;
    }

    static (string lang, string region) Parts() {
        string locale = Environment.GetEnvironmentVariable("LC_ALL");
        if (string.IsNullOrEmpty(locale)) locale = Environment.GetEnvironmentVariable("LANG");
        locale = (locale ?? "").Split('.', '@')[0];
        if (locale == "" || locale == "C" || locale == "POSIX") return ("en", "US");
        string[] parts = locale.Split('_', '-');
        return (parts[0].ToLowerInvariant(), parts.Length > 1 ? parts[1].ToUpperInvariant() : "");
    }
}
