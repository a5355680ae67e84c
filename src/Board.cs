/*
 * Switches a board between its whole sprites and two separate parts. Start shows the board whole.
 */
using UnityEngine;

public class Board : MonoBehaviour
{
    public SpriteRenderer full1, full2, part1, part2;

    void Start()
    {
        Full();
    }

    public void Full()
    {
        full1.enabled = true;
        full2.enabled = true;

        part1.enabled = false;
        part2.enabled = false;
    }

    public void Parts()
    {
        // The parts are placed relative to the board before they are shown: one 0.1 units above it
        // and the other 2.1 units below.
        part1.transform.position = transform.position + Vector3.up * 0.1f;
        part2.transform.position = transform.position - Vector3.up * 2.1f;

        full1.enabled = false;
        full2.enabled = false;

        part1.enabled = true;
        part2.enabled = true;
    }
}
