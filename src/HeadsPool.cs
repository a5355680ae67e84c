/*
 * Keeps a fixed pool of eight fish head instances, all made inactive at Start, and hands out
 * inactive ones on request. Active heads are shaken by message, and the shake depends on whether
 * each head lies inside the four border transforms. Reset clears their rotation and deactivates
 * them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeadsPool : MonoBehaviour {
    public GameObject fishHead;
    public List<GameObject> pool;

    public Transform leftBorder;
    public Transform rightBorder;
    public Transform topBorder;
    public Transform bottomBorder;

    void Start () {
        for (int i = 0; i < 8; i++)
        {
            GameObject newObj = GameObject.Instantiate(fishHead);
            newObj.SetActive(false);
            pool.Add(newObj);
        }
    }

    void Update () {
		
	}

    public GameObject GetHead()
    {
        // Activates and returns the first inactive head, or returns null once all eight are in
        // use, so callers must check for null.
        foreach (var fish in pool)
        {
            if (!fish.activeSelf)
            {
                fish.SetActive(true);
                return fish;
            }
        }
        return null;
    }

    public void ShakeHeads(bool lose = false)
    {
        foreach (var fish in pool)
        {
            if (fish != null && fish.activeSelf)
            {
                bool getUp;
                // A head strictly inside all four borders gets getUp false; a head on or beyond
                // any border gets true, which is passed to PlayShake.
                if (fish.transform.position.x > leftBorder.position.x && fish.transform.position.x < rightBorder.position.x
                && fish.transform.position.y < topBorder.position.y && fish.transform.position.y > bottomBorder.position.y)
                    getUp = false;
                else
                    getUp = true;
                if (lose)
                    fish.SendMessage("PlayShakeLose", false);
                else
                    fish.SendMessage("PlayShake", getUp);
            }
        }
    }

    public void Reset()
    {
        foreach (var fish in pool)
        {
            fish.transform.eulerAngles = Vector3.zero;
            fish.SetActive(false);
        }
    }
}
