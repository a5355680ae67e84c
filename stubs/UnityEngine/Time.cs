// Stand-in for Unity's engine (Time, Application, Screen, Debug), written for this project. Time
// only moves when the host runs frames (EngineHost.Frame), 1/60 s each.
using System;
using System.IO;

namespace UnityEngine;

public static class Time
{
    internal const float FrameSeconds = 1f / 60f;
    static float m_TimeScale = 1f;
    internal static double timeD;

    public static float deltaTime { get; private set; }
    public static float unscaledDeltaTime { get; private set; }
    public static float time => (float)timeD;
    public static int frameCount { get; private set; }
    public static float timeScale { get => m_TimeScale; set => m_TimeScale = Math.Max(0f, value); }

    internal static void Advance()
    {
        unscaledDeltaTime = FrameSeconds;
        deltaTime = FrameSeconds * m_TimeScale;
        timeD += deltaTime;
        frameCount++;
    }

    internal static void Reset()
    {
        timeD = 0;
        deltaTime = unscaledDeltaTime = 0;
        frameCount = 0;
        m_TimeScale = 1f;
    }
}

public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

public static class Application
{
    // Frames are always 1/60 s here; the value is only kept.
    public static int targetFrameRate { get; set; } = -1;
    /// <summary>
    /// Always LinuxPlayer in this stub, whatever machine runs it, unlike Unity, which reports the
    /// actual platform.
    /// </summary>
    public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    public static string identifier => EngineHost.ApplicationIdentifier;

    // The folder from EngineHost.PersistentDataPath (a temp folder if unset), created if missing.
    public static string persistentDataPath
    {
        get
        {
            string path = EngineHost.PersistentDataPath;
            if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "arcade-persistent");
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static NetworkReachability internetReachability =>
        EngineHost.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

    /// <summary>
    /// Only prints the address; Unity would open it.
    /// </summary>
    public static void OpenURL(string url) => Console.WriteLine("[url] " + url);
}

public static class Screen
{
    public static int width => EngineHost.ScreenWidth;
    public static int height => EngineHost.ScreenHeight;
}

// Unity's ILogger; only the switch the scripts use.
public class Logger
{
    public bool logEnabled = true;
}

public static class Debug
{
    public static Logger unityLogger { get; } = new Logger();
    public static Logger logger => unityLogger;

    public static void Log(object message) => Write(message);
    /// <summary>
    /// Warnings and errors print exactly like Log, with no level or stack trace, unlike Unity.
    /// </summary>
    public static void LogWarning(object message) => Write(message);
    public static void LogError(object message) => Write(message);

    static void Write(object message)
    {
        if (unityLogger.logEnabled) Console.WriteLine(message == null ? "Null" : message.ToString());
    }
}
