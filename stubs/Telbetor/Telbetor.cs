// Stand-in for the Telbetor cross-promotion plug-in (global namespace), written for this project:
// no promotion can be had here, so a request is answered with CrossPromoFailed on the next frame.
using System;
using System.Globalization;
using UnityEngine;

public static class TelbetorPromo {
    static bool requestPending;
    static int requestFrame;

    static TelbetorPromo() {
        EngineHost.OnReset += () => requestPending = false;
        EngineHost.OnFrame += () => {
            if (!requestPending || Time.frameCount == requestFrame) return;
            requestPending = false;
            GameObject target = GameObject.Find("TelbetorInit");
            if (target == null) { Console.WriteLine("[promo] no TelbetorInit object to answer"); return; }
            Console.WriteLine("[promo] cross promo failed: no promotion available");
            target.SendMessage("CrossPromoFailed", "no promotion available");
        };
    }

    public static void RequestTelbetorPromo() {
        Console.WriteLine("[promo] promotion requested");
        requestPending = true;
        requestFrame = Time.frameCount;
    }

    public static void FetchTelbetorSquare() => Console.WriteLine("[promo] square fetched");

    public static void ShowTelbetorSquare(float x, float y) =>
        Console.WriteLine(string.Create(CultureInfo.InvariantCulture, $"[promo] square shown at ({x:0.###}, {y:0.###})"));

    public static void RemoveTelbetorSquare() => Console.WriteLine("[promo] square removed");
}

public static class DeviceDisplay {
    public static float scaleFactor => 1f;
}
