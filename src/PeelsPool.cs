/*
 * Holds four pools of peel objects, twenty inactive instances per prefab made at Start, and hands
 * out a random handful of activated peels. Active peels are shaken by message, and the shake
 * depends on whether each peel sits inside four border transforms. Reset deactivates every peel.
 * The pools never grow, so callers get null entries once a type runs out.
 */
using System.Collections.Generic;
using UnityEngine;

public class PeelsPool : MonoBehaviour {
    public List<GameObject> peels1 = new List<GameObject>();
    public List<GameObject> peels2 = new List<GameObject>();
    public List<GameObject> peels3 = new List<GameObject>();
    public List<GameObject> peels4 = new List<GameObject>();
    public GameObject peel1Prefab;
    public GameObject peel2Prefab;
    public GameObject peel3Prefab;
    public GameObject peel4Prefab;

    public Transform leftBorder;
    public Transform rightBorder;
    public Transform topBorder;
    public Transform bottomBorder;

    void Start () {
        // Each pass adds one peel of every kind, giving 20 per list and 80 in total.
        for (int i = 0; i < 20; i++)
        {
            addPeelToPool(peel1Prefab, peels1);
            addPeelToPool(peel2Prefab, peels2);
            addPeelToPool(peel3Prefab, peels3);
            addPeelToPool(peel4Prefab, peels4);
        }
    }

    void addPeelToPool(GameObject peel, List<GameObject> pool)
    {
        GameObject newObj = GameObject.Instantiate(peel);
        newObj.SetActive(false);
        pool.Add(newObj);
    }

    public List<GameObject> GetPeels()
    {
        List<GameObject> peels = new List<GameObject>();
        // Integer Random.Range excludes the upper bound. This picks 1 to 3 peels, and the switch
        // picks types 1 to 4, so the default branch is never reached.
        int peelsCount = Random.Range(1, 4);
        for (int i = 0; i < peelsCount; i++)
        {
            switch (Random.Range(1, 5)) {
                case 1:
                    peels.Add(GetFromPool(peels1));
                    break;
                case 2:
                    peels.Add(GetFromPool(peels2));
                    break;
                case 3:
                    peels.Add(GetFromPool(peels3));
                    break;
                case 4:
                    peels.Add(GetFromPool(peels4));
                    break;
                default:
                    break;
            }
        }
        return peels;
    }

    /// <summary>
    /// Activates and returns the first inactive peel, or returns null when the pool is exhausted;
    /// GetPeels adds that null to its result as is.
    /// </summary>
    GameObject GetFromPool(List<GameObject> pool)
    {
        foreach (var peel in pool)
        {
            if (!peel.activeSelf)
            {
                peel.SetActive(true);
                return peel;
            }
        }
        return null;
    }

    public void ShakePeels()
    {
        ShakePeelsInPool(peels1, false);
        ShakePeelsInPool(peels2, false);
        ShakePeelsInPool(peels3, false);
        ShakePeelsInPool(peels4, false);
    }

    public void ShakePeelsLose()
    {
        ShakePeelsInPool(peels1, true);
        ShakePeelsInPool(peels2, true);
        ShakePeelsInPool(peels3, true);
        ShakePeelsInPool(peels4, true);
    }

    void ShakePeelsInPool(List<GameObject> pool, bool lose)
    {
        // A null list is skipped, and null or inactive entries inside a list are passed over.
        if (pool == null)
        {
            return;
        }
        foreach (var peel in pool)
        {
            if (peel != null && peel.activeSelf)
            {
                bool getUp;
                // A peel strictly inside all four borders gets getUp false; a peel on or outside
                // any border gets true, which PlayShake receives as its hide flag.
                if (peel.transform.position.x > leftBorder.position.x && peel.transform.position.x < rightBorder.position.x
                && peel.transform.position.y < topBorder.position.y && peel.transform.position.y > bottomBorder.position.y)
                    getUp = false;
                else
                    getUp = true;
                // The lose shake always gets false, so it hides no peel.
                if (lose)
                    peel.SendMessage("PlayShakeLose", false);
                else
                    peel.SendMessage("PlayShake", getUp);
            }
        }
    }

    public void Reset()
    {
        resetPool(peels1);
        resetPool(peels2);
        resetPool(peels3);
        resetPool(peels4);
    }

    /// <summary>
    /// Only deactivates the peels. Their position, rotation and colour stay as last set until they
    /// are handed out again.
    /// </summary>
    void resetPool(List<GameObject> pool)
    {
        foreach (var peel in pool)
        {
            peel.SetActive(false);
        }
    }
}
