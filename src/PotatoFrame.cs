/*
 * One frame of a potato. Awake reads the three peel colours from the parent Potato, and Reset
 * picks the sprite and peel colour for the given type. Show makes the frame visible and, when
 * asked, plays an effect, restarts the particles and flings pooled peels toward a drop point with
 * random offsets and spin.
 */
using System.Collections.Generic;
using UnityEngine;

public class PotatoFrame : MonoBehaviour {
    public PeelsPool peelsPool;

    public GameObject fx;
    public GameObject particles;
    public Transform dropPeelsHere;

    public bool isHided = true;

    public int potatoType = 1;
    public Sprite sprite1;
    public Sprite sprite2;
    public Sprite sprite3;
    public Color peelColor1;
    public Color peelColor2;
    public Color peelColor3;
    public Color peelColor;

    void Awake()
    {
        // Requires a Potato on the parent; its colours overwrite the three colour fields set on
        // this frame.
        peelColor1 = transform.parent.GetComponent<Potato>().peelColor1;
        peelColor2 = transform.parent.GetComponent<Potato>().peelColor2;
        peelColor3 = transform.parent.GetComponent<Potato>().peelColor3;
    }

    public void Show(bool showPeels = true)
    {
        GetComponent<SpriteRenderer>().enabled = true;
        if (showPeels)
        {
            fx.GetComponent<Animator>().SetTrigger("Play");
            // Deactivating, moving and reactivating the particle object restarts it at the effect
            // position.
            particles.SetActive(false);
            particles.transform.position = fx.transform.position;
            particles.SetActive(true);
            particles.GetComponent<ParticleSystem>().Play();

            List<GameObject> peels = peelsPool.GetPeels();
            foreach (var peel in peels)
            {
                // GetPeels can hold null entries when a pool is empty, so those are skipped.
                if (peel != null)
                {
                    peel.GetComponent<Renderer>().material.color = this.peelColor;
                    peel.transform.position = fx.transform.position;

                    var directionX = dropPeelsHere.transform.position.x;
                    var directionY = dropPeelsHere.transform.position.y;

                    // Offsets push each axis further from the origin. For a drop point at (2, -1),
                    // the target lands between (2.1, -1.1) and (3, -2).
                    var randX = Random.Range(.1f, 1f) * Mathf.Sign(directionX);
                    var randY = Random.Range(.1f, 1f) * Mathf.Sign(directionY);

                    // turn
                    var angle = Vector3.forward * Random.Range(15, 195);
                    LeanTween.rotateLocal(peel, angle, .3f);

                    // move
                    var moveTo = new Vector3(directionX + randX, directionY + randY, peel.transform.position.z);
                    LeanTween.move(peel, moveTo, .3f).setEase(LeanTweenType.easeOutExpo);
                }

            }
        }
        isHided = false;
    }

    bool sameSign(int num1, int num2)
    {
        return ((num1 >= 0 && num2 >= 0) || (num1 < 0 && num2 < 0));
    }
    public void Hide()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        isHided = true;
    }

    /// <summary>
    /// Any type other than 1 or 2 is treated as 3, and the frame always ends hidden.
    /// </summary>
    public void Reset(int type = 1)
    {
        potatoType = type;
        if (type == 1)
        {
            GetComponent<SpriteRenderer>().sprite = sprite1;
            peelColor = peelColor1;
        }
        else if (type == 2)
        {
            GetComponent<SpriteRenderer>().sprite = sprite2;
            peelColor = peelColor2;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = sprite3;
            peelColor = peelColor3;
        }
        Hide();
    }

}
