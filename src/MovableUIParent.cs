/*
 * Shows or hides a group of MovableUI elements together by calling the same method on each, in
 * list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovableUIParent : MonoBehaviour {
    public List<MovableUI> elements;

    void Awake () {

    }

    public void Show()
    {
        foreach (var element in elements)
        {
            element.Show();
        }
    }

    public void Hide()
    {
        foreach (var element in elements)
        {
            element.Hide();
        }
    }
}
