/*
 * Drives one fish on the cutting board. Reset picks one of three fish variants at random and loads
 * its sprites into the working fields. CheckCut then reads where the FishUI arrow stopped and
 * chooses a head cut, a tail cut or a miss, telling Game to lose or to wait for a win. Each cut
 * swaps the body sprite, moves the body and the cut-off piece, triggers the parent Roll's slice
 * effect, flashes the blood sprite and hides the FishUI. Variant 3 is drawn upside down, so
 * vertical offsets are multiplied by invert = -1, and Reset flips the UI's y scale for it.
 */
using System;
using UnityEngine;

public class Fish : MonoBehaviour
{
    public FishUI fishUI;
    /// <summary>
    /// These working sprites are overwritten by Reset from the numbered variant sprites below; the
    /// cut methods read only these fields.
    /// </summary>
    public Sprite fullFish;
    public Sprite withoutHeadSprite;
    public Sprite withoutTailSprite;
    public GameObject tail;
    public GameObject blood;
    public HeadsPool headsPool;
    public GameObject board;
    /// <summary>
    /// Taken from the parent object in Start, so the fish must sit under an object that carries
    /// Roll.
    /// </summary>
    private Roll parentRoll;

    [Header("Different types")]
    public Sprite fullFish1;
    public Sprite fullFish2;
    public Sprite fullFish3;

    public Sprite withoutHeadSprite1;
    public Sprite withoutHeadSprite2;
    public Sprite withoutHeadSprite3;

    public Sprite withoutTailSprite1;
    public Sprite withoutTailSprite2;
    public Sprite withoutTailSprite3;

    public Sprite tail1;
    public Sprite tail2;
    public Sprite tail3;

    public Sprite head1;
    public Sprite head2;
    public Sprite head3;

    /// <summary>
    /// Holds 1, 2 or 3 and chooses both the sprite set and whether vertical offsets are flipped. It
    /// stays 1 until Reset rolls a new value.
    /// </summary>
    private int fishType = 1;

	// Use this for initialization
	void Start()
	{
	    parentRoll = transform.parent.gameObject.GetComponent<Roll>();
	}

	// Update is called once per frame
	void Update()
	{
	}

    public void CutHead()
    {
        // For type 3 the -1 mirrors every up/down offset in this method. For types 1 and 2 the
        // body moves up 1.5 and the head lands below it.
        int invert = fishType == 3 ? -1 : 1; 
        GetComponent<SpriteRenderer>().sprite = withoutHeadSprite;
        transform.eulerAngles = Vector3.forward * UnityEngine.Random.Range(-15f, 15f);
		transform.localPosition += invert * Vector3.up * 1.5f;

        // The head comes from the shared pool and gets the sprite that matches this fish's type.
        GameObject head = headsPool.GetHead();
        if (fishType == 1) head.GetComponent<SpriteRenderer>().sprite = head1;
        else if (fishType == 2) head.GetComponent<SpriteRenderer>().sprite = head2;
        else head.GetComponent<SpriteRenderer>().sprite = head3;
        // The head starts 2.5 below the body (above for type 3). The tween below then carries it
        // to 3 below and 0.8 to one side in 0.15 s, tilted toward that side, and plays the cut
        // shake on arrival.
        head.transform.position = transform.position + invert * Vector3.up * -2.5f;
        // An even coin flip chooses between right and left.
        if (UnityEngine.Random.Range(0f, 1f) > .5f)
        {
            LeanTween.move(head, transform.position + invert * Vector3.up * -3f + Vector3.right * .8f, .15f).setEase(LeanTweenType.easeInCirc).setOnComplete(() => { head.GetComponent<FishHead>().PlayShakeCut();});
            head.transform.eulerAngles = Vector3.forward * UnityEngine.Random.Range(10f, 20f);
        }
        else
        {
            LeanTween.move(head, transform.position + invert * Vector3.up * -3f + Vector3.right * -.8f, .15f).setEase(LeanTweenType.easeInCirc).setOnComplete(() => { head.GetComponent<FishHead>().PlayShakeCut();});
            head.transform.eulerAngles = Vector3.forward * UnityEngine.Random.Range(-20f, -10f);
        }
        // The body was just moved by invert × 1.5, so subtracting the same amount brings the slice
        // height back near the cut line.
        if(parentRoll != null) parentRoll.SliceAndParticles(transform.position.y - invert * 1.5f, 1);
        blood.transform.position = board.transform.position;
        // Blood fades in over 0.05 s, then after a 0.1 s delay fades out over 3 s.
        LeanTween.alpha(blood, 1f, 0.05f);
        LeanTween.alpha(blood, 0f, 3f).setDelay(.1f);
        fishUI.Hide();
    }

    public void CutTail()
    {
        int invert = fishType == 3 ? -1 : 1; 
        GetComponent<SpriteRenderer>().sprite = withoutTailSprite;
        transform.eulerAngles = Vector3.forward * UnityEngine.Random.Range(-15f, 15f);
        // Mirrors CutHead: the body drops 1.5 and the tail piece is placed 2.5 above it, both
        // flipped for type 3.
        transform.localPosition += invert * Vector3.up * -1.5f;

        tail.transform.position = transform.position + invert * Vector3.up * 2.5f;
        tail.transform.eulerAngles = Vector3.forward * UnityEngine.Random.Range(-15f, 15f);
        // Adds back the 1.5 the body moved, so the slice lands near the tail cut.
        if(parentRoll != null) parentRoll.SliceAndParticles(transform.position.y + invert * 1.5f, 1);
        blood.transform.position = board.transform.position;
        LeanTween.alpha(blood, 1f, 0.05f);
        LeanTween.alpha(blood, 0f, 3f).setDelay(.1f);
        fishUI.Hide();
    }

    public void CutMiss()
    {
        // A miss keeps the whole sprite and only tilts the fish by up to 30 degrees either way.
        transform.eulerAngles = Vector3.forward * UnityEngine.Random.Range(-30f, 30f);
        parentRoll.WrongSlice();
        // SendMessage calls any method named Parts on the board's components.
        if(fishType != 3) board.SendMessage("Parts");
        fishUI.Hide();
    }

    /// <summary>
    /// The arrow's local y is read before any cut runs. This order matters because every cut calls
    /// fishUI.Hide, which cancels the arrow's tween.
    /// </summary>
    public void CheckCut()
    {
        if(fishType == 1 || fishType == 2 || fishType == 3)
        {
            float upLimit = -.7f;
            float downLimit = -2.7f;
            // The arrow's local y falls into three bands. Above -0.7 cuts the tail (lose), below
            // -2.7 is a miss (lose), and -2.7 to -0.7 inclusive cuts the head, the only winning
            // cut. For example, y = -1.5 cuts the head and y = -0.2 cuts the tail.
            if(fishUI.arrow.transform.localPosition.y > upLimit) //tail
            {
                CutTail();
                FindObjectOfType<Game>().Lose();
            }
            else if(fishUI.arrow.transform.localPosition.y < downLimit)
            {
                CutMiss();
                FindObjectOfType<Game>().Lose();
            }
            else
            {
                CutHead();
                FindObjectOfType<Game>().BeginWaitForWin();
            }
        }
    }

    /// <summary>
    /// Loads a new variant's sprites and parks the blood and tail pieces off screen at x = 1000.
    /// </summary>
    public void Reset()
    {
        blood.transform.position = Vector3.right * 1000f;
        // Blood alpha is set back to 1 while the sprite sits off screen.
        LeanTween.alpha(blood, 1f, .1f);
        tail.transform.position = Vector3.right * 1000f;
        fishUI.Hide();
        fishUI.Reset();
        transform.eulerAngles = Vector3.zero;
        transform.localPosition = Vector3.zero;

        // random between fish types
        float rnd = UnityEngine.Random.value;
        // Random.value is in [0, 1]. Below 0.3 gives type 1 (30%), 0.3 to 0.6 gives type 2 (30%),
        // and the rest gives type 3 (40%). For example, 0.45 gives type 2.
        if(rnd < .3f)
        {
            fishType = 1;
        }
        else if (rnd < .6f)
        {
            fishType = 2;
        }
        else
        {
            fishType = 3;
        }

        if(fishType == 1)
        {
            tail.GetComponent<SpriteRenderer>().sprite = tail1;
            withoutHeadSprite = withoutHeadSprite1;
            withoutTailSprite = withoutTailSprite1;
            fullFish = fullFish1;
            fishUI.transform.localScale = 0.4f * Vector3.one;
            // Sets the arrow scale to (1, 1, 0).
            fishUI.arrow.transform.localScale = Vector3.right + Vector3.up;
        }
        else if(fishType == 2)
        {
            tail.GetComponent<SpriteRenderer>().sprite = tail2;
            withoutHeadSprite = withoutHeadSprite2;
            withoutTailSprite = withoutTailSprite2;
            fullFish = fullFish2;
            fishUI.transform.localScale = 0.4f * Vector3.one;
            fishUI.arrow.transform.localScale = Vector3.right + Vector3.up;
        }
        else
        {
            tail.GetComponent<SpriteRenderer>().sprite = tail3;
            withoutHeadSprite = withoutHeadSprite3;
            withoutTailSprite = withoutTailSprite3;
            fullFish = fullFish3;
            // Type 3 flips the UI vertically: a scale of (0.4, -0.4, 0) and an arrow scale of (1,
            // -1, 0) match the upside-down fish.
            fishUI.transform.localScale = -0.4f * Vector3.up + 0.4f * Vector3.right;
            fishUI.arrow.transform.localScale = Vector3.right + (-1) * Vector3.up;
        }

        // Shows the whole fish for the chosen type.
        GetComponent<SpriteRenderer>().sprite = fullFish;
    }
}
