/*
 * Runs a press-and-hold toaster round. Reset picks a toast sprite pair and a red zone, then arms
 * the toaster. Pressing starts filling the green bar. Releasing inside a window around the red
 * edge wins through Game, while releasing early or overshooting loses. In tutorial mode the bar
 * fills at a third of the speed and is pushed back instead of losing, and animated prompts are
 * shown. Reset must run before Update fills, because barGreenCurrent is only assigned there.
 */
using UnityEngine;
using UnityEngine.UI;

public class Toaster : MonoBehaviour {
    public GameObject toast1,
                      toast2,
                      handle;

    public Transform barBorder; //Borde de la barra verde donde termina su recorrido
    Image barGreenCurrent;
    public Image barGreenTutorial,
                 barGreenCommon,
                 barRed;

    public Image lamp;

    public Sprite
        liteToastSprite,
        darkToastSprite,
        greyLamp,
        greenLamp,
        redLamp;

    public Transform y_unloaded,
                     y_loaded;

    public float percent; //Barra roja. Entre 0.1 y 0.6, en base a eso se coloca la zona verde
    Game game;
    float speed;
    bool isActive;
    /// <summary>
    /// Starts true, but filling only happens while isActive is also true, and only Reset sets that.
    /// </summary>
    bool isFilling = true;

    public AudioController audioController;

    // Use this for initialization
    void Start() {
        game            = FindObjectOfType<Game>();
        audioController = FindObjectOfType<AudioController>();
    }
    /// <summary>
    /// Makes the green lamp and its sound fire once per round. Reset clears it.
    /// </summary>
    bool greenRised = false;
    int toasterType = 1;
    // Update is called once per frame
    void Update() {
        // The window runs from 1-percent-0.1 to 1-percent+0.1. Example: percent 0.35 turns the
        // lamp green at fill 0.55 and loses beyond 0.75. At speed 1 that window lasts 0.2s, and
        // 0.6s in tutorial mode.
        if (isActive && isFilling) {
            float _speed = speed;
            if (SaveLoad.savedGame.toasterTutorial) _speed = speed / 3;
            barGreenCurrent.fillAmount += Time.deltaTime * _speed;
            if (!greenRised && barGreenCurrent.fillAmount > (1 - percent - 0.20f)) {
            }

            if (!greenRised && barGreenCurrent.fillAmount > (1 - percent - 0.1f)) {
                if (SaveLoad.savedGame.toasterTutorial) {
                    tutorialHighlight.SetActive(true);
                    tutorialAnim.gameObject.SetActive(true);
                    tutorialAnim.ResetTrigger("Hold");
                    tutorialAnim.SetTrigger("Release");
                }
                lamp.sprite = greenLamp;
                audioController.PlaySound("toasterLamp");
                greenRised  = true;
            }

            // In tutorial mode the bar drops back by 0.1 and the release prompt is shown again, so
            // the round cannot be lost.
            if (barGreenCurrent.fillAmount > (1 - percent + 0.1f)) { //Greaten
                if (!SaveLoad.savedGame.toasterTutorial) {
                    isFilling       = false;
                    isActive        = false;
                    lamp.sprite     = redLamp;
                    game.Lose();
                    audioController.StopSound("toasterHold");
                } else {
                    barGreenCurrent.fillAmount -= 0.1f;
                    tutorialAnim.gameObject.SetActive(true);
                    tutorialAnim.ResetTrigger("Hold");
                    tutorialAnim.SetTrigger("Release");
                }
            }
        }

        // Called every frame. CheckTouch returns at once when the round is not active.
        CheckTouch();

        if (Input.GetMouseButton(1)) {
        }
    }

    /// <summary>
    /// Toast1 sits 0.33 above toast2 and the handle 0.04 below it. Unload and Reset use the same
    /// offsets, so the pieces keep their arrangement.
    /// </summary>
    public void LoadToastsAnim() {
        audioController.PlaySound("toasterPush");
        LeanTween.moveY(toast1, y_loaded.position.y + 0.33f, 0.1f).setEase(LeanTweenType.linear);
        LeanTween.moveY(toast2, y_loaded.position.y, 0.1f).setEase(LeanTweenType.linear);
        LeanTween.moveY(handle, y_loaded.position.y - 4 * 0.01f, 0.1f).setEase(LeanTweenType.linear);
    }

    /// <summary>
    /// Running tweens are cancelled first so the 0.1s load move does not compete with the bounce
    /// back up.
    /// </summary>
    public void UnloadToastsAnim(bool isToasted) {
        LeanTween.cancel(toast1);
        LeanTween.cancel(toast2);
        LeanTween.cancel(handle);

        LeanTween.moveY(toast1, y_unloaded.position.y + 0.33f, 0.25f).setEase(LeanTweenType.easeOutBounce);
        LeanTween.moveY(toast2, y_unloaded.position.y, 0.25f).setEase(LeanTweenType.easeOutBounce);
        LeanTween.moveY(handle, y_unloaded.position.y - 4 * 0.01f, 0.25f).setEase(LeanTweenType.linear);

        // Picks sound variant 1 or 2 from the top sprite's name. This depends on a child at
        // "Canvas/toaster_top1" with an Image.
        int n = transform.Find("Canvas/toaster_top1").GetComponent<Image>().sprite.name == "toaster_top1" ? 1 : 2;
        if (isToasted) {
            toast1.GetComponent<Image>().sprite = darkToastSprite;
            toast2.GetComponent<Image>().sprite = darkToastSprite;
            audioController.PlaySound("toasterFinishedWin" + n);
        } else {
            audioController.PlaySound("toasterFinishedLose" + n);
        }
    }

    /// <summary>
    /// Tutorial mode uses a fixed 0.35. The border sits at Lerp(-1, 1, 1-percent), so percent 0.35
    /// puts it at x = 0.3. It needs barGreenCurrent to be set by Reset first.
    /// </summary>
    public void SetBar() {
        if (SaveLoad.savedGame.toasterTutorial)
            percent = 0.35f;
        else
            percent                           = Random.Range(0.1f, 0.6f);
        barBorder.localPosition           = new Vector3(Mathf.Lerp(-1, 1, 1 - percent), barBorder.localPosition.y, barBorder.localPosition.z);
        barRed.fillAmount                 = percent;
        barGreenCurrent.fillAmount        = 0;
        tutorialHighlight.SetActive(false);
    }

    public GameObject tutorialHighlight;
    public Animator tutorialAnim;

    /// <summary>
    /// The fill level is not reset here, so a second press in tutorial mode continues from the
    /// current level.
    /// </summary>
    public void StartFilling(float _speed = 1f) {
        audioController.PlaySound("toasterHold");
        isFilling = true;
        speed     = _speed;
        LoadToastsAnim();
    }

    public void StopFilling() {
        isFilling = false;

        if (!SaveLoad.savedGame.toasterTutorial) {
        tutorialHighlight.SetActive(false);
            audioController.StopSound("toasterHold");
            // Only the lower bound is checked here. An overshoot already ends the round in Update
            // and clears isActive, so CheckTouch never reaches a release after it.
            if (barGreenCurrent.fillAmount < (1 - percent - 0.1f)) { //Lesser
                UnloadToastsAnim(false);
                game.Lose();
            } else { //Greater
                // Snaps the bar exactly onto the red edge for the win display.
                barGreenCurrent.fillAmount = 1 - percent;
                UnloadToastsAnim(true);
                game.BeginWaitForWin();
            }
            isActive = false;
        } else {
            // An early release in tutorial mode only shows the Hold prompt. The round stays active
            // so the player can press again.
            if (barGreenCurrent.fillAmount < (1 - percent - 0.1f)) { //Lesser
                tutorialAnim.gameObject.SetActive(true);
                tutorialAnim.SetTrigger("Hold");
            } else { //Greater
                barGreenCurrent.fillAmount = 1 - percent;
                UnloadToastsAnim(true);
                game.BeginWaitForWin();
                isActive = false;
            }
        }
    }

    /// <summary>
    /// Casts at the mouse point. A press on an object tagged Coin is ignored so it does not start
    /// filling. A button release only stops filling if filling had started.
    /// </summary>
    public void CheckTouch() {
        if (!isActive) {
            return;
        }
        Vector2 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        RaycastHit2D hit    = Physics2D.Raycast(touchPos, Vector2.zero);
        if (hit.collider != null) {
            Debug.Log("Hit " + hit.collider.gameObject.name + " ");
            if (hit.collider.gameObject.tag == "Coin") {
                return;
            }
        }
        if (isActive) {
            if (Input.GetMouseButtonDown(0)) {
                StartFilling(1f);
                tutorialAnim.gameObject.SetActive(false);
            } else if (isFilling && Input.GetMouseButtonUp(0)) {
                StopFilling();
            }
        }
    }

    public UnityEngine.AudioSource winAudio, loseAudio;
    public Image top1, top2, top3, bottom;
    public Sprite top1_original, top2_original, top3_original, bottom_original;
    public AudioClip win_original, lose_original;

    public Sprite top1_r2, top2_r2, top3_r2, bottom_r2;
    public AudioClip win_r2, lose_r2;

    public Sprite toast1_1, toast1_2, toast2_1, toast2_2, toast3_1, toast3_2;

    /// <summary>
    /// The bar image must be chosen before SetBar, which zeroes barGreenCurrent. Toasts are placed
    /// directly at the unloaded height with no tween, and enabled re-enables Update.
    /// </summary>
    public void Reset() {
        if (SaveLoad.savedGame.toasterTutorial) {
            barGreenCommon.gameObject.SetActive(false);
            barGreenTutorial.gameObject.SetActive(true);
            barGreenCurrent = barGreenTutorial;
        } else {
            barGreenCommon.gameObject.SetActive(true);
            barGreenTutorial.gameObject.SetActive(false);
            barGreenCurrent = barGreenCommon;
        }

        // Runs before the sprites are assigned so the newly chosen pair is used.
        PreReset();

        toast1.GetComponent<Image>().sprite = liteToastSprite;
        toast2.GetComponent<Image>().sprite = liteToastSprite;

        toast1.transform.position = new Vector3(toast1.transform.position.x, y_unloaded.position.y + 0.33f, toast1.transform.position.z);
        toast2.transform.position = new Vector3(toast2.transform.position.x, y_unloaded.position.y, toast2.transform.position.z);
        handle.transform.position = new Vector3(handle.transform.position.x, y_unloaded.position.y - 4 * 0.01f, handle.transform.position.z);
        SetBar();
        enabled       = true;
        isActive      = true;
        lamp.sprite   = greyLamp;
        greenRised    = false;
    }

    /// <summary>
    /// Random.value below 0.33 picks pair 1, below 0.67 pair 2, otherwise pair 3, so each is chosen
    /// about a third of the time.
    /// </summary>
    public void PreReset() {
        float sprite = Random.value;
        if (sprite < 0.33f) { //Set first sprite
            liteToastSprite = toast1_1;
            darkToastSprite = toast1_2;
        } else if (sprite < 0.67f) {
            liteToastSprite = toast2_1;
            darkToastSprite = toast2_2;
        } else {
            liteToastSprite = toast3_1;
            darkToastSprite = toast3_2;
        }
    }
}
