/*
 * Drives a potato through a random number of frames. Reset picks one of three types with its frame
 * count and base sprite, resets every child frame to that type, and shows the first frame. Each
 * NextFrame call hides the visible frames and shows the next one; once the last frame is shown, it
 * tells Game to begin waiting for the win.
 */
using System.Collections.Generic;
using UnityEngine;

public class Potato : MonoBehaviour {
    public Sprite potatoBase1;
    public Sprite potatoBase2;
    public Sprite potatoBase3;

    public int potatoType = 1;
    public int framesCount = 10;

    public List<PotatoFrame> potatoFrames;
    public Color peelColor1;
    public Color peelColor2;
    public Color peelColor3;

    public GameObject potatoFx;

    public int nextFrameIndex;

    void Start () {
        Reset();
    }

    void Update () {
		
	}

    public void NextFrame()
    {
        // Further calls do nothing, so PotatoDone is reached only once per Reset.
        if (nextFrameIndex>=framesCount)
            return;

        Debug.Log(nextFrameIndex);

        foreach (var frame in potatoFrames)
        {
            if (!frame.isHided)
                frame.Hide();
        }
        // Frame 0 is shown without peels, so the first frame Reset displays spawns none.
        potatoFrames[nextFrameIndex].Show(nextFrameIndex!=0);

        nextFrameIndex++;

        if (nextFrameIndex >= framesCount)
        {
            PotatoDone();
        }
    }

    public void Reset()
    {
        float rand = Random.value;
        // The range splits into rough thirds. Below 0.33 gives type 1 with 11 frames, below 0.67
        // gives type 2 with 9, and anything else gives type 3 with 7. potatoFrames must hold at
        // least that many entries.
        if (rand < 0.33f)
        {
            potatoType = 1;
            framesCount = 11;
            GetComponent<SpriteRenderer>().sprite = potatoBase1;
        } else if (rand < 0.67f)
        {
            potatoType = 2;
            framesCount = 9;
            GetComponent<SpriteRenderer>().sprite = potatoBase2;
        } else
        {
            potatoType = 3;
            framesCount = 7;
            GetComponent<SpriteRenderer>().sprite = potatoBase3;
        }
        foreach (var frame in potatoFrames)
        {
            frame.Reset(potatoType);
        }
        nextFrameIndex = 0;
        NextFrame();
    }


    public void PotatoDone()
    {
        var game = GameObject.FindObjectOfType<Game>();
        game.BeginWaitForWin();
    }
}
