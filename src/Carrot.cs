/*
 * Drives the grating mini-game: a vertical drag moves a mask and the current food image against
 * the grater. Each downward stroke below a threshold triggers one cut effect, and the round ends
 * once the image passes a finish line. CheckTouch must be called from outside each frame; Update
 * is empty. Reset picks carrot, radish or cheese at random and sets the image, peel colour and
 * particle system that CheckTouch and Cut then use. Peel objects come from PeelsPool, and the
 * finish calls Game.BeginWaitForWin.
 */
using System.Collections.Generic;
using UnityEngine;

public class Carrot : MonoBehaviour {
    public PeelsPool peelsPool;

    public GameObject particles;
    public Transform particlesPos;

    public Transform carrotMaskTransform;
    public Transform carrotImageTransform;

    public Transform grater;

    public Transform y_top;
    public Transform y_bottom;
    public Transform y_finish;
    public Transform y_effects;
    public float y_next;
    public float y_prev;

    public Game game;

    public AudioController audioController;

    public GameObject carrotIm;
    public GameObject radishIm;
    public GameObject cheeseIm;

    public Color carrotColor;
	public Color cheeseColor;
    public Color radishColor;

    public GameObject carrotParticles;
    public GameObject cheeseParticles;
    public GameObject radishParticles;

    private Color currentColor;

    private bool isBottom;
    public bool isCarrotFinished;

    private bool prevUp;
    private bool isUp;

    private bool wasEffect;

    private bool isFirstCut;

    void Start() {
        game = FindObjectOfType<Game>();
        audioController = FindObjectOfType<AudioController>();
        // Reset zeroes carrotImageTransform before it picks a new item, so the field has to point
        // at an image already.
        carrotImageTransform = carrotIm.transform;
        
        Reset();
    }

    void Update() {
    }

    public void CheckTouch() {


        Vector2 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        

        // A zero-direction raycast only returns the collider under the point; a tap that lands on
        // a "Coin" is left to the coin and does not move the grater.
        RaycastHit2D hit = Physics2D.Raycast(touchPos, Vector2.zero);
        if (hit.collider != null) {
            Debug.Log("Hit " + hit.collider.gameObject.name + " ");
            if(hit.collider.gameObject.tag == "Coin") {
                return;
            }
        }


        if (Input.GetMouseButtonDown(0)) {
            // Seeded in the same y/300 units the drag uses, so the first drag frame starts at zero.
            y_next = y_prev = Input.mousePosition.y/300;

        }

        // The drag is measured in mouse y / 300. The mask moves 3 times the change, and the image
        // moves 1.5 times it on downward moves only. Example: the mouse goes from 600 to 570, so
        // y_prev = 2.0 and y_next = 1.9. The delta is -0.1, the mask moves -0.3 and the image
        // moves -0.15.
        if (Input.GetMouseButton(0)) {
            y_prev = y_next;
            y_next = Input.mousePosition.y/300;
            prevUp = isUp;
            isUp = y_next >= y_prev;

            bool excessUpside = carrotMaskTransform.position.y > y_top.position.y;
            bool excessDownside = carrotMaskTransform.position.y < y_bottom.position.y;
            // Movement is blocked only when the mask is already past a bound and still heading
            // further out. Otherwise the new position is clamped to [y_bottom, y_top], and a clamp
            // at the bottom marks isBottom.
            if ( !((isUp && excessUpside) || (!isUp && excessDownside)) ) {
                Vector3 newPos = carrotMaskTransform.position + Vector3.up * (y_next - y_prev) * 3.0f;
                
                if (newPos.y > y_top.position.y) {
                    newPos.y = y_top.position.y;
                }

                isBottom = false;
                if (newPos.y < y_bottom.position.y) {
                    newPos.y = y_bottom.position.y;
                    isBottom = true;
                }

                carrotMaskTransform.position = newPos;

                if (!isUp && !isBottom && !isCarrotFinished) {
                    Vector3 newPosCarrot = carrotImageTransform.position + Vector3.up * (y_next - y_prev) * 1.5f;
                    carrotImageTransform.position = newPosCarrot;
                }


                if (carrotImageTransform.position.y <= y_finish.position.y) {
                    isCarrotFinished = true;

                    FindObjectOfType<Game>().BeginWaitForWin();
                }
            }

            // A change of direction to upward re-arms the effect, so at most one Cut happens per
            // downward stroke.
            if (isUp && !prevUp) {
                
                Debug.Log("splash");
                wasEffect = false;
            }

            if (!wasEffect && !isUp) {
                if (carrotImageTransform.position.y < y_effects.position.y) {
                    Cut();
                    wasEffect = true;
                }
            }

        }

        if (Input.GetMouseButtonUp(0)) {
            y_next = y_prev = Input.mousePosition.y;
            
        }
    }

    private void Cut() {
        if (isFirstCut) {
            isFirstCut = false;
        }
        // Turning the particles object off and on before Play restarts the effect from the new
        // position even if the last burst is still playing.
        particles.SetActive(false);
        particles.transform.position = particlesPos.position;
        particles.SetActive(true);
        particles.GetComponent<ParticleSystem>().Play();

        game.shakeShakables();
        List<GameObject> peels = peelsPool.GetPeels();
        foreach (GameObject peel in peels) {
            if (peel != null) {
                peel.transform.position = y_effects.position;
                peel.GetComponent<Renderer>().material.color = currentColor;

                float rndx = Random.Range(-2f, 2f);
                float rndy = Random.Range(-2f, 2f);

                // Each offset gets an extra 0.1 to 1 in its own sign, so both coordinates are at
                // least 0.1 from zero. Example: rndx = 0.05 and signX = 0.4 give x = 0.45. The
                // target is a world position around the origin at the effects' z.
                float signX = Random.Range(0.1f, 1f) * Mathf.Sign(rndx);
                float signY = Random.Range(0.1f, 1f) * Mathf.Sign(rndy);
                Vector3 pos = new Vector3(rndx + signX, rndy + signY, y_effects.position.z);

                LeanTween.move(peel, pos, 0.3f);

                // The int Random.Range excludes its maximum, so the spin is 15 to 194 degrees
                // about z.
                Vector3 rot_vector = Vector3.forward * Random.Range(15, 195);
                LeanTween.rotateLocal(peel, rot_vector, 0.3f);
            }
        }
        audioController.PlaySound("carrotChop");
    }

    public void Reset() {
        isFirstCut = true;
        carrotImageTransform.localPosition = Vector3.zero;
        carrotMaskTransform.localPosition = Vector3.zero;
        isCarrotFinished = false;

        isUp = true;
        y_next = Input.mousePosition.y/300;

        grater.gameObject.SetActive(true);
        grater.rotation = Quaternion.identity;

        // The chances are 0.33 for carrot, 0.33 for radish and 0.34 for cheese.
        float rnd = Random.value;

        if (rnd < 0.33f) {
            carrotIm.SetActive(true);
            radishIm.SetActive(false);
            cheeseIm.SetActive(false);

            carrotImageTransform = carrotIm.transform;

            currentColor = carrotColor;
            particles = carrotParticles;
        }
        else if(rnd < 0.66f) {
            carrotIm.SetActive(false);
            radishIm.SetActive(true);
            cheeseIm.SetActive(false);

            carrotImageTransform = radishIm.transform;

            currentColor = radishColor;
            particles = radishParticles;
        }
        else {
            carrotIm.SetActive(false);
            radishIm.SetActive(false);
            cheeseIm.SetActive(true);

            carrotImageTransform = cheeseIm.transform;

            currentColor = cheeseColor;
            particles = cheeseParticles;
        }
    }
}
