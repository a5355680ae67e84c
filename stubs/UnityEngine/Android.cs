// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject), written for this
// project. It models only the Java calls NativeShare makes (Intent with action, type and extras,
// Uri.parse, createChooser, UnityPlayer.currentActivity); startActivity prints the share.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class AndroidJavaObject
{
    readonly string className;
    string action, type, uri;
    readonly Dictionary<string, object> extras = new();

    public AndroidJavaObject(string className, params object[] args) { this.className = className; }
    public override string ToString() => uri ?? className;

    // Intent constants and UnityPlayer.currentActivity.
    public T GetStatic<T>(string fieldName)
    {
        object v = fieldName switch
        {
            "ACTION_SEND" => "android.intent.action.SEND",
            "EXTRA_STREAM" => "android.intent.extra.STREAM",
            "EXTRA_TEXT" => "android.intent.extra.TEXT",
            "currentActivity" => new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity"),
            _ => fieldName,
        };
        return v is T t ? t : default;
    }

    // Uri.parse and Intent.createChooser (an intent wrapping the one to share).
    public T CallStatic<T>(string methodName, params object[] args)
    {
        var o = new AndroidJavaObject(methodName == "parse" ? "android.net.Uri" : "android.content.Intent");
        if (methodName == "parse") o.uri = args[0] as string;
        else if (methodName == "createChooser") { o.action = "android.intent.action.CHOOSER"; o.extras["intent"] = args[0]; }
        return o is T t ? t : default;
    }

    // The Intent builders return the intent itself, so calls chain.
    public T Call<T>(string methodName, params object[] args)
    {
        Call(methodName, args);
        return this is T t ? t : default;
    }

    public void Call(string methodName, params object[] args)
    {
        if (methodName == "setAction") action = args[0] as string;
        else if (methodName == "setType") type = args[0] as string;
        else if (methodName == "putExtra") extras[args[0] as string ?? ""] = args[1];
        else if (methodName == "startActivity" && args[0] is AndroidJavaObject intent)
        {
            if (intent.extras.TryGetValue("intent", out object inner) && inner is AndroidJavaObject shared) intent = shared;
            intent.extras.TryGetValue("android.intent.extra.TEXT", out object text);
            intent.extras.TryGetValue("android.intent.extra.STREAM", out object stream);
            string path = stream?.ToString();
            if (path != null && path.StartsWith("file://")) path = path.Substring(7);
            Console.WriteLine("[share] " + intent.action + " " + intent.type + " text: \"" + text + "\" stream: " + path);
        }
    }
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className) : base(className) { }
}
