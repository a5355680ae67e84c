/*
 * Holds eight fixed 2D direction vectors as shared static values: four one-unit steps along the
 * axes and four diagonals.
 */
using UnityEngine;

internal class CardinalDirection {
    public static readonly Vector2 Up        = new Vector2( 0f, 1f);
    public static readonly Vector2 Down      = new Vector2( 0f, -1f);
    public static readonly Vector2 Right     = new Vector2( 1f, 0f);
    public static readonly Vector2 Left      = new Vector2(-1f, 0f);
    /// <summary>
    /// The diagonals have both components set to 1 in size, so their length is about 1.41 rather
    /// than 1.
    /// </summary>
    public static readonly Vector2 UpRight   = new Vector2( 1f, 1f);
    public static readonly Vector2 UpLeft    = new Vector2(-1f, 1f);
    public static readonly Vector2 DownRight = new Vector2( 1f, -1f);
    public static readonly Vector2 DownLeft  = new Vector2(-1f, -1f);
}
