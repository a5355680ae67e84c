using UnityEngine;
using System.Collections.Generic;

public class TentacleView : MonoBehaviour {
    public List<SpriteRenderer> tentacleRenderers;

    public List<Sprite> tentacleShopSprites;

    void Start() {
        SetStyle(SaveLoad.savedGame.handStyle);
    }

    /// <summary>
    /// Style 0 keeps the current sprites. Style n uses shop sprite n−1.
    /// </summary>
    public void SetStyle(int _style) {
        if (_style > 0) {
            foreach (SpriteRenderer sr in tentacleRenderers)
                sr.sprite = tentacleShopSprites[_style - 1];
        }
    }

    /// <summary>
    /// Picks uniformly among indices whose status is 1. At least one must be 1: an empty list makes
    /// unlockedStyles[0] throw.
    /// </summary>
    public void SetRandomStyle() {
        List<int> unlockedStyles = new List<int>();
        for (int i = 0; i < SaveLoad.savedGame.handsStatuses.Length; i++) {
            if (SaveLoad.savedGame.handsStatuses[i] == 1) {
                unlockedStyles.Add(i);
            }
        }
        SetStyle(unlockedStyles[Random.Range(0, unlockedStyles.Count)]);
    }
}
