/*
 * Shows or hides paired section and base objects by index, so a roll displays a chosen number of
 * sections.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

public class RollController : MonoBehaviour {
    [Range(1, 6)]
    public int RollLength;

    // GameObject에 롤 프리팹을 드래그해서 리스트에 여러 객체를 한 번에 config 해주려는 게 의도
    public List<GameObject> sectionList;

    public List<GameObject> baseList;

    [ExecuteInEditMode]
    public void ShowRoll(int rollsNumber) {
        // baseList needs at least as many entries as sectionList; with six sections and
        // rollsNumber 3, indices 0 to 2 show and 3 to 5 hide.
        for(int i = 0; i < sectionList.Count; i++) {
            if(i < rollsNumber) {
                sectionList[i].SetActive(true);
                baseList[i].SetActive(true);
            } else {
                sectionList[i].SetActive(false);
                baseList[i].SetActive(false);
            }
        }
    }

    private void ShowOne() {
        // Hides every section and base pair.
        for(int i = 0; i < sectionList.Count; i++) {
            sectionList[i].SetActive(false);
            baseList[i].SetActive(false);
        }
    }

    private void OnValidate() {
        
    }

    public void Reset()
    {
        // Unity calls Reset when the component is added or reset, and this zeroes world rotation
        // and local position.
        transform.eulerAngles = Vector3.zero;
        transform.localPosition = Vector3.zero;
    }
}
