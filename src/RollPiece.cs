using System.Collections.Generic;
using UnityEngine;

public class RollPiece : MonoBehaviour {

	public List<Sprite> sprites;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// i indexes sprites; Roll passes its Style, which is a controller index.
    /// </summary>
    public void SetStyle(int i)
    {
        GetComponent<SpriteRenderer>().sprite = sprites[i];
    }
}
