// Stand-in for Unity's engine input (UnityEngine.Input), written for this project: one pointer
// (mouse button 0) that the host presses, moves and releases in screen pixels. Host events are
// queued and applied at the start of the next frame, at most one press or release per frame, so a
// press and release between two frames still give one "down" frame and then one "up" frame.
using System.Collections.Generic;

namespace UnityEngine;

public static class Input
{
    enum Kind { Down, Move, Up }
    static readonly Queue<(Kind kind, Vector2 pos)> queue = new();
    static Vector2 pointer;
    static bool held, down, up;
    static Collider2D pressed;

    public static Vector3 mousePosition => new Vector3(pointer.x, pointer.y, 0);
    public static bool GetMouseButtonDown(int button) => button == 0 && down;
    public static bool GetMouseButton(int button) => button == 0 && held;
    public static bool GetMouseButtonUp(int button) => button == 0 && up;

    internal static void PointerDown(Vector2 screen) => queue.Enqueue((Kind.Down, screen));
    internal static void PointerMove(Vector2 screen) => queue.Enqueue((Kind.Move, screen));
    internal static void PointerUp() => queue.Enqueue((Kind.Up, default));

    // Applies queued moves up to the next press or release (that one included).
    internal static void BeginFrame()
    {
        while (queue.Count > 0)
        {
            var (kind, pos) = queue.Dequeue();
            if (kind == Kind.Move) { pointer = pos; continue; }
            if (kind == Kind.Down)
            {
                pointer = pos;
                down = held = true;
                pressed = Camera.main == null ? null : Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(mousePosition));
                break;
            }
            if (!held) continue;
            up = true;
            held = false;
            // OnMouseUp goes to the object pressed, wherever the release happens.
            Collider2D c = pressed;
            pressed = null;
            if (c && c.enabled && c.gameObject.InScene && c.gameObject.activeInHierarchy)
                c.gameObject.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
            break;
        }
    }

    internal static void EndFrame() => down = up = false;

    internal static void Reset()
    {
        queue.Clear();
        pointer = Vector2.zero;
        held = down = up = false;
        pressed = null;
    }
}
