using UnityEngine;

/// <summary>
/// Turns the pointer into gestures. Each gesture reads true only in the frame its touch ends: a
/// left or right swipe is a mostly horizontal drag longer than minSwipeDistance pixels, a tap is a
/// release that moved less than that. A drag in another direction is neither, and a touch that
/// starts on a coin is left to the coin. Game polls the static calls from its Update; this
/// component's own Update makes sure no frame of input is missed before or after Game's.
/// </summary>
public class SwipeManager : MonoBehaviour {

    public static float minSwipeDistance = 80f;

    static int lastFrame = -1;
    static bool isTouching;
    static Vector2 touchStart;
    static bool swipedLeft, swipedRight, tapped;

    public static bool IsSwipingLeft() {
        Refresh();
        return swipedLeft;
    }

    public static bool IsSwipingRight() {
        Refresh();
        return swipedRight;
    }

    public static bool IsSwipingTap() {
        Refresh();
        return tapped;
    }

    void Update() {
        Refresh();
    }

    static void Refresh() {
        if (lastFrame == Time.frameCount) {
            return;
        }
        lastFrame = Time.frameCount;
        swipedLeft = swipedRight = tapped = false;

        if (Input.GetMouseButtonDown(0)) {
            touchStart = Input.mousePosition;
            isTouching = !IsOnCoin(touchStart);
        }
        if (Input.GetMouseButtonUp(0) && isTouching) {
            isTouching = false;
            Vector2 swipe = (Vector2)Input.mousePosition - touchStart;
            if (swipe.magnitude < minSwipeDistance) {
                tapped = true;
            } else {
                Vector2 direction = NearestDirection(swipe);
                swipedLeft = direction == CardinalDirection.Left;
                swipedRight = direction == CardinalDirection.Right;
            }
        }
    }

    static Vector2 NearestDirection(Vector2 swipe) {
        Vector2[] directions = {
            CardinalDirection.Up, CardinalDirection.Down, CardinalDirection.Right, CardinalDirection.Left,
            CardinalDirection.UpRight, CardinalDirection.UpLeft, CardinalDirection.DownRight, CardinalDirection.DownLeft
        };
        Vector2 nearest = directions[0];
        float best = float.MinValue;
        foreach (Vector2 direction in directions) {
            float dot = Vector2.Dot(swipe.normalized, direction.normalized);
            if (dot > best) {
                best = dot;
                nearest = direction;
            }
        }
        return nearest;
    }

    static bool IsOnCoin(Vector2 screenPosition) {
        if (Camera.main == null) {
            return false;
        }
        Vector2 point = Camera.main.ScreenToWorldPoint(screenPosition);
        RaycastHit2D hit = Physics2D.Raycast(point, Vector2.zero);
        return hit.collider != null && hit.collider.gameObject.tag == "Coin";
    }
}
