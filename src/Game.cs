/*
 * Runs the round loop of a slicing game and the screen changes around it. Each round, Play
 * switches between two Roll objects, sets the active one's type and position and starts a
 * countdown. Input from Update or CheckTouch then leads either to Win, whose tentacle animation
 * ends by starting Play again, or to Lose, which can offer one continue per run before FinalLose
 * shows the lose screen with its ad and rating checks. Restart, ShowMainMenu, ShowShop and
 * ShowGacha cover the scene with a splash or white panel, reset pools, rolls and coins, then
 * reveal the next screen. Scores and coin totals live in SaveLoad.savedGame and are saved on pause
 * and destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Game : MonoBehaviour {
    /// <summary>
    /// When set in the inspector, Awake wipes the save right after loading it, so bestScore and
    /// collected start from the reset values.
    /// </summary>
    public bool isResetSave;

    public HeyzapController heyzap;

    [Header("Panels etc")]
    public Texture[] gameBgs;
    public Texture loseBg;
    public Texture menuBg;
    public Texture shopBg;
    public Renderer gameBackground;
    public Renderer movingBackground;
    public RectTransform whitePanel;
    /// <summary>
    /// Three Y positions for the white panel: the start position on a fresh round, the position it
    /// slides to as the timer runs out, and the position that hides it on menus.
    /// </summary>
    public float whitePanelPosStart;
    public float whitePanelPosLose;
    public float whitePanelPosHide;
    public RedPanel red;
    public MovableUIParent mainMenu;
    public MovableUIParent loseScreen;
    public MovableUIParent shopScreen;
    public MovableUIParent gachaScreen;
    public SplashScreen splashScreen;
    public MovableUIParent continuePanel;
    public Text lastScoreText;
    public Text bestScoreText;
    public Text collectedMain;
    public Text collectedLose;
    public Text collectedShop;
    public NewRecord newRecord;

    [Header("Decorations")]
    public GameObject board;
    public GameObject knife;
    public GameObject onion;
    public GameObject clock;
    public GameObject chopstickLeft;
    public GameObject chopstickRight;
    public GameObject chopstickPodium;
    public GameObject mushroomLeft;
    public GameObject mushroomRight;
    public GameObject halfBoardTop;
    public GameObject halfBoardBottom;
    public Roll roll;
    public Roll roll1;
    public Roll roll2;
    public GameObject tentacle;
    public GameObject tentacleLeft;
    public GameObject tentacleRight;
    public GameObject CoinPrefab;

    /// <summary>
    /// Score of the run in progress. Win raises it by one and FinalLose sets it back to 0. It also
    /// drives the timer length in Play and the challenge choice.
    /// </summary>
    public int currentScore;
    public int collected;
    /// <summary>
    /// Cached copy of SaveLoad.savedGame.bestScore. Win updates both together.
    /// </summary>
    public int bestScore;
    /// <summary>
    /// True only while the roll has landed and input is accepted. The drop tween in
    /// ChooseAndPlaceChallenge sets it, and Win or Lose clear it.
    /// </summary>
    bool isPlaying;

    public List<PerlinShake> shakables;
    IEnumerator playing;
    /// <summary>
    /// Makes the new-record popup appear at most once per run. Lose clears it.
    /// </summary>
    bool newRecordShownThisTime;

    /// <summary>
    /// Fixed pool of 15 coin objects filled in Awake. Win activates the first inactive one, so if
    /// all 15 are active no new coin appears.
    /// </summary>
    List<GameObject> coins = new List<GameObject>();
    /// <summary>
    /// Score at which Win shows the next coin. Each time it is reached it moves ahead by 2 or 3,
    /// since the int Random.Range excludes its upper bound.
    /// </summary>
    int nextCoinScore;
    /// <summary>
    /// Score at which the next round becomes a special challenge (types 0, 6 to 9) instead of a
    /// plain roll.
    /// </summary>
    int nextTrapScore = 4;

    public List<Button> buttonsToEnable;

    public Shop shop;
    public AudioController audioController;
    public Tutorial tutorial;
    public PeelsPool[] peelsPools;

    /// <summary>
    /// Count of final losses since launch. It is not saved, and it paces interstitials, square
    /// banners and the one-time incentivized ad fetch.
    /// </summary>
    public int playCountFromStart;
    public GameObject eventSystem;
    /// <summary>
    /// Set when the continue panel is offered and cleared in FinalLose, which allows one continue
    /// per run.
    /// </summary>
    bool isWasContinue;
    public bool canShowSquareBanner;
    public bool rewardedVideoWatched;
    /// <summary>
    /// Value of playCountFromStart at the last interstitial. It starts at 0, so the first
    /// interstitial comes at the fourth final loss.
    /// </summary>
    int lastInterstitialPlayCount;

    /// <summary>
    /// Set by BeginWaitForWin so that a timer expiring in Play does not call Lose while a win is
    /// pending.
    /// </summary>
    bool isWaitingForWin;
    bool wasWin;
    public GameObject handsWindow;

    public GachaPanel gachaPanel;

    /// <summary>
    /// Enables the splash renderer before anything else, so the scene stays covered while the save
    /// loads and the pools are built.
    /// </summary>
    private void Awake() {
        splashScreen.GetComponent<MeshRenderer>().enabled = true;
        SaveLoad.Load();
        if (isResetSave) {
            SaveLoad.ResetSave();
        }
        Application.targetFrameRate = 60;
        // With logging off, the Debug.Log calls in this class print nothing in builds.
        Debug.logger.logEnabled = false;
        bestScore = SaveLoad.savedGame.bestScore;
        collected = SaveLoad.savedGame.collected;
        for (int i = 0; i < 15; ++i) {
            GameObject coin = Instantiate(CoinPrefab);
            coin.SetActive(false);
            coins.Add(coin);
        }
        // First coin appears at score 2 or 3.
        nextCoinScore = UnityEngine.Random.Range(2, 4);
        // Play switches roll before the first round, so roll2 is the first one used.
        roll = roll1;
    }

    private void Start() {
        // Every PerlinShake in the scene gets a disabled SineAngle and a fixed shake magnitude,
        // and is added to the list that shakeShakables, CleanLevel and Lose walk.
        PerlinShake[] shakablesToAdd = FindObjectsOfType<PerlinShake>();
        for (int i = 0; i < shakablesToAdd.Length; i++) {
            shakablesToAdd[i].gameObject.AddComponent<SineAngle>();
            shakablesToAdd[i].gameObject.GetComponent<SineAngle>().enabled = false;
            shakablesToAdd[i].magnitude = 0.18f;
            shakables.Add(shakablesToAdd[i]);
        }
        peelsPools = FindObjectsOfType<PeelsPool>();
        // Applies the saved hand and roll styles to every Roll in the scene, including roll1 and
        // roll2.
        FindObjectOfType<TentacleView>().SetStyle(SaveLoad.savedGame.handStyle);
        Roll[] rolls = FindObjectsOfType<Roll>();
        foreach (Roll r in rolls) {
            r.Style = SaveLoad.savedGame.rollStyle;
        }
        // After half a second it checks for a daily reward and snaps the white panel to its hidden
        // position with a zero-length tween.
        LeanTween.delayedCall(0.5f, () => {
            FindObjectOfType<DailyRewardsController>().CheckForReward();
            LeanTween.moveY(whitePanel, whitePanelPosHide, 0);
        });
    }

    private void Update() {
        // Input goes by roll type: type 0 is a swipe challenge where a tap slices wrongly and
        // loses, types 8 and 9 read touches in their own components, and every other type treats a
        // tap as a cut through CheckTouch.
        if (isPlaying) {
            if (roll.Type == 0) {
                if (SwipeManager.IsSwipingLeft()) {
                    Win("left");
                    Debug.Log("swiping left");
                } else if (SwipeManager.IsSwipingRight()) {
                    Win("right");
                    Debug.Log("swiping right");
                } else if (SwipeManager.IsSwipingTap()) {
                    board.SendMessage("Parts");
                    roll.WrongSlice();
                    Lose();
                }
            } else if (roll.Type == 8) {
                roll.carrot.CheckTouch();
            } else if (roll.Type == 9) {
                roll.toaster.CheckTouch();
            } else {
                if (SwipeManager.IsSwipingTap()) {
                    CheckTouch();
                }
            }
        }
    }

    /// <summary>
    /// One round, started by name through PlayCoroutine so that Lose and Win can stop it by name.
    /// It resets the level, places a challenge, starts the timer, and calls Lose if the time runs
    /// out while playing and no win is pending.
    /// </summary>
    public IEnumerator Play() {
        // Waiting for the end of the frame lets the current frame finish rendering before the
        // level is cleaned.
        Object.FindObjectOfType<TelbetorInit>().RemoveTelbetorSquare();
        yield return new WaitForEndOfFrame();
        isWaitingForWin = false;
        CleanLevel();
        // Coin colliders are turned back on here because ShowLoseScreen turned them off.
        foreach (GameObject coin in coins) {
            coin.GetComponent<Collider2D>().enabled = true;
        }
        if (!wasWin) {
            Show();
            wasWin = false;
        }
        // Rolls alternate each round, so the roll sent off by the last Win is not the one
        // repositioned now.
        if (roll == roll1) {
            roll = roll2;
        } else {
            roll = roll1;
        }
        yield return new WaitForSeconds(0.1f);
        ChooseAndPlaceChallenge();
        // Time shrinks linearly with score and Lerp clamps it. Score 0 gives 4 s, score 30 gives 4
        // - 3 * 0.4 = 2.8 s, and score 75 or more gives 1 s. Type 7 never goes below 2 s.
        float _time = Mathf.Lerp(4, 1, currentScore / 75f);
        if (roll.Type == 7) {
            _time = Mathf.Max(_time, 2);
        }
        roll.fish.fishUI.fishTime = 1.5f;
        if (roll.Type == 8 || roll.Type == 9) {
            // Types 8 and 9 use a longer scale instead. For example, score 50 gives 10 - 5 * 0.5 =
            // 7.5 s.
            _time = Mathf.Lerp(10, 5, currentScore / 100f);
        }
        if (roll.Type == 9 && SaveLoad.savedGame.toasterTutorial) {
            _time = 150; // to prevent loss until tap on top change in toaster script
        }
        StartTimer(_time);
        yield return new WaitForSeconds(_time);
        if (isPlaying && !isWaitingForWin) {
            // Type 6 gets an extra 0.7 s grace before losing. isPlaying is not checked again after
            // that wait.
            if (roll.Type == 6) {
                yield return new WaitForSeconds(0.7f);
            }
            Lose();
        }
    }

    /// <summary>
    /// Drops the board and the table props into place with bounce easing. Each prop gets its own
    /// duration, so they land in a staggered order.
    /// </summary>
    public void Show() {
        LeanTween.moveY(board, 0.5f, 0.5f).setEase(LeanTweenType.easeOutBounce);
        LeanTween.moveY(knife, 0.5f, 0.6f).setEase(LeanTweenType.easeOutBounce);
        LeanTween.moveY(onion, -3.7f, 1).setEase(LeanTweenType.easeOutBounce);
        LeanTween.moveY(clock, -3f, 0.3f).setEase(LeanTweenType.easeOutBounce);
        LeanTween.moveY(chopstickLeft, 0.5f, 0.5f).setEase(LeanTweenType.easeOutBounce);
        LeanTween.moveY(chopstickRight, 0.5f, 0.4f).setEase(LeanTweenType.easeOutBounce);
        LeanTween.moveY(chopstickPodium, 0.5f, 0.3f).setEase(LeanTweenType.easeOutBounce);
        LeanTween.moveY(mushroomLeft, -4.4f, 1.3f).setEase(LeanTweenType.easeOutBounce);
        LeanTween.moveY(mushroomRight, -3.9f, 1.2f).setEase(LeanTweenType.easeOutBounce);
    }

    /// <summary>
    /// Picks this round's roll type and tweens the roll onto the board. isPlaying becomes true only
    /// when that tween completes, so input is ignored while the roll falls.
    /// </summary>
    public void ChooseAndPlaceChallenge() {
        // Hand style 0 means a random tentacle style for each round. Roll style 0 likewise
        // re-randomises each Roll's style on plain rounds.
        if (SaveLoad.savedGame.handStyle == 0) {
            FindObjectOfType<TentacleView>().SetRandomStyle();
        }
        Debug.Log(currentScore);
        // Score 0 always starts with a type 1 roll.
        if (currentScore == 0) {
            roll.Type = 1;
        } else if (currentScore == nextTrapScore) {
            // On a trap score the roll type comes from five equal 20% bands: 0, 6, 7, 8 or 9.
            float val = Random.value;
            if (val < 0.2f) {
                roll.Type = 0;
            } else if (val < 0.4f) {
                roll.Type = 6;
            } else if (val < 0.6f) {
                roll.Type = 7;
            } else if (val < 0.8f) {
                roll.Type = 8;
            } else {
                roll.Type = 9;
            }
            if (tutorial.tutorialActive) {
                // While the tutorial is active, traps come every 2 or 3 points. Otherwise they
                // come every 4 to 6.
                nextTrapScore += UnityEngine.Random.Range(2, 4);
            } else {
                nextTrapScore += UnityEngine.Random.Range(4, 7);
            }
        } else {
            if (SaveLoad.savedGame.rollStyle == 0) {
                Roll[] rolls = FindObjectsOfType<Roll>();
                foreach (Roll r in rolls) {
                    r.SetCurrentRandomStyle();
                }
            }
            // Plain rounds use types 1 to 5, since the upper bound is excluded.
            roll.Type = UnityEngine.Random.Range(1, 6);
        }
        tutorial.ShowTutorial(roll.Type);
        Debug.Log("Current roll type " + roll.Type);
        // Only X is snapped to the board here. The Y comes from the tween below.
        roll.transform.position = new Vector3(board.transform.position.x, roll.transform.position.y, roll.transform.position.z);
        float boardY = board.transform.position.y;
        // On the first round or after a continue, the board is placed at 0.5, the Y that Show
        // tweens it to, instead of wherever it sits now.
        if (currentScore == 0 || isWasContinue) {
            boardY = 0.5f;
        }
        // Default height 0.4 above the board applies to types 0, 6 and 7. Type 8 sits at 0.1 above
        // the board and type 9 at 1.1 below it.
        float rollY = boardY + 0.4f;
        if (roll.Type > 0 && roll.Type < 6) {
            Debug.Log("Board position Y " + boardY);
            // Plain rolls sit lower the longer they are; type n is offset by n/2 pieces. Example:
            // type 4 with pieceSize 0.2 drops to boardY - 0.3 - 0.4.
            rollY = boardY - 0.3f - roll.pieceSize * (roll.Type / 2f);
        } else if (roll.Type == 8) {
            rollY -= 0.3f;
        } else if (roll.Type == 9) {
            rollY -= 1.5f;
        }
        LeanTween.moveY(roll.gameObject, rollY, 0.3f).setEase(LeanTweenType.easeOutBounce).setOnComplete(()=> {
            isPlaying = true;
        });
        // The fish UI lands 0.2 s after the roll at 0.9 to the right of the board and starts its
        // own play when its drop finishes.
        if (roll.Type == 7) {
            roll.fish.fishUI.transform.position =
                new Vector3(board.transform.position.x + 0.9f, roll.transform.position.y, roll.transform.position.z);
            LeanTween.moveY(roll.fish.fishUI.gameObject, rollY, 0.5f).setEase(LeanTweenType.easeOutBounce).setDelay(0.2f)
                .setOnComplete(() => {
                    roll.fish.fishUI.GetComponent<FishUI>().Play();
                });
        }
        if (roll.Type == 8) {


            // The grater is unparented while it tweens so that the roll's own drop does not move
            // it, then reattached to the roll once it lands.
            roll.carrot.grater.parent = null;
            roll.carrot.grater.transform.position = new Vector3(board.transform.position.x, roll.transform.position.y, roll.transform.position.z);
            LeanTween.moveY(roll.carrot.grater.gameObject, rollY+0.3f, 0.4f).setEase(LeanTweenType.easeOutBounce).setOnComplete(() => {
                roll.carrot.grater.parent = roll.transform;
            });
        }
        if (roll.Type == 9) {
            // The two toasts are tweened to heights 0.33 apart above the toaster.
            roll.toaster.toast1.transform.position = new Vector3(board.transform.position.x, roll.toaster.toast1.transform.position.y
                , roll.toaster.toast1.transform.position.z);
            LeanTween.moveY(roll.toaster.toast1.gameObject, rollY + 1.6f + 0.33f, 0.4f).setEase(LeanTweenType.easeOutBounce).setOnComplete(() => {
            });
            roll.toaster.toast2.transform.position = new Vector3(board.transform.position.x, roll.toaster.toast2.transform.position.y
                , roll.toaster.toast2.transform.position.z);
            LeanTween.moveY(roll.toaster.toast2.gameObject, rollY + 1.6f, 0.4f).setEase(LeanTweenType.easeOutBounce).setOnComplete(() => {
            });
        }
    }

    /// <summary>
    /// The clock component receives the duration, and the white panel slides toward its lose
    /// position over the same time as a visual countdown.
    /// </summary>
    public void StartTimer(float _time) {
        clock.SendMessage("Play", _time);
        LeanTween.moveY(whitePanel, whitePanelPosLose, _time);
    }

    /// <summary>
    /// Repeated every 10 s by Restart's InvokeRepeating. Each active coin is collected through
    /// Coin.OnMouseUp after its own random delay of 0 to 1 s.
    /// </summary>
    void AutoCollectCoins() {
        foreach (GameObject coin in coins) {
            if (coin.activeSelf) {
                float _timeCoin = Random.Range(0f, 1f);
                LeanTween.delayedCall(_timeCoin, () => {
                    coin.GetComponent<Coin>().OnMouseUp();
                });
            }
        }
    }

    /// <summary>
    /// Tap handling for non-swipe types. On a plain roll with a Length below 1 the tap slices
    /// nothing, so it loses. Otherwise it cuts and shakes the scene.
    /// </summary>
    public void CheckTouch() {
        if (isPlaying) {
            if (roll.Type < 6) {
                if (roll.Length < 1) {
                    roll.WrongSlice();
                    board.SendMessage("Parts");
                    Lose();
                } else {
                    roll.Cut();
                    audioController.PlaySound("chop");
                    shakeShakables();
                }
            } else if (roll.Type == 6) {
                roll.potato.NextFrame();
                audioController.PlaySound("potato");
                shakeShakables();
            } else if (roll.Type == 7) {
                roll.fish.CheckCut();
                audioController.PlaySound("chopFish");
                shakeShakables();
            } else if (roll.Type == 9) {
                roll.toaster.CheckTouch();
            }
        }
    }

    /// <summary>
    /// Shakes the registered props, the active coins and the peel and head pools together as
    /// feedback for each cut.
    /// </summary>
    public void shakeShakables() {
        foreach (PerlinShake shakable in shakables) {
            if (shakable.gameObject.activeSelf) {
                shakable.PlayShake();
            }
        }
        foreach (GameObject coin in coins) {
            if (coin.activeSelf) {
                coin.GetComponent<PerlinShake>().PlayShake();
            }
        }
        shakePools();
    }

    private void shakePools() {
        foreach (PeelsPool p in peelsPools) {
            p.ShakePeels();
        }
        // HeadsPool is optional in the scene, so it is looked up each time and skipped when
        // absent.
        if (FindObjectOfType<HeadsPool>()) {
            FindObjectOfType<HeadsPool>().ShakeHeads(false);
        }
    }

    /// <summary>
    /// Resets the clock, restores the full board, stops the white panel tween and clears the prop
    /// tilts that Lose applied. chopstickRight keeps a 5 degree tilt and mushroomRight stays turned
    /// 180 degrees on Y.
    /// </summary>
    void CleanLevel() {
        clock.SendMessage("Reset");
        board.SendMessage("Full");
        LeanTween.cancel(whitePanel.gameObject);
        foreach (PerlinShake shakable in shakables) {
            shakable.transform.eulerAngles = Vector3.zero;
            if (shakable.gameObject.name == "chopstickRight") {
                shakable.transform.eulerAngles = Vector3.forward * 5f;
            }
            if (shakable.gameObject.name == "mushroomRight") {
                shakable.transform.eulerAngles = Vector3.up * 180f;
            }
        }
    }

    /// <summary>
    /// Stops both coroutines by name, resets the white panel, plays the red flash, shakes and tilts
    /// the props by a random -10 to 10 degrees, and vibrates.
    /// </summary>
    public void Lose() {
        tutorial.HideTutorial(false);
        wasWin = false;
        newRecordShownThisTime = false;
        isPlaying = false;
        StopCoroutine("WaitForWin");
        StopCoroutine("Play");
        // The toaster takes no more input until its next round's Reset enables it again.
        roll.toaster.enabled = false;
        clock.SendMessage("Lose");
        LeanTween.cancel(whitePanel.gameObject);
        LeanTween.moveY(whitePanel, whitePanelPosStart, 0);
        red.gameObject.SetActive(true);
        red.Play();
        foreach (PerlinShake shakable in shakables) {
            if (shakable.gameObject.activeSelf) {
                shakable.PlayShakeLose();
                shakable.transform.eulerAngles = Vector3.forward * Random.Range(-10f, 10f);
            }
        }
        foreach (PeelsPool p in peelsPools) {
            p.ShakePeelsLose();
        }
        if (FindObjectOfType<HeadsPool>()) {
            FindObjectOfType<HeadsPool>().ShakeHeads(true);
        }
        FindObjectOfType<VibroController>().VibrateLight();

        // Only one continue per run. If this run has already used it, or IsContinue says no, the
        // run ends at once.
        if (!isWasContinue && IsContinue()) {
            audioController.PlaySound("lose");
            continuePanel.Show();
            isWasContinue = true;
        } else {
            FinalLose();
        }
    }

    /// <summary>
    /// Ends the run. CancelInvoke stops the AutoCollectCoins repeat started in Restart.
    /// StartCoroutine runs ShowLoseScreen up to its first yield before isWasContinue is cleared
    /// below, so that coroutine still sees whether a continue was used.
    /// </summary>
    public void FinalLose() {
        CancelInvoke();
        playCountFromStart++;
        currentScore = 0;
        SaveLoad.savedGame.playCount++;
        StartCoroutine("ShowLoseScreen");
        isWasContinue = false;
        // The incentivized ad is fetched at most once from here, at the second final loss since
        // launch, and only if none is ready.
        if (!Heyzap.HZIncentivizedAd.IsAvailable() && playCountFromStart == 2) {
            Heyzap.HZIncentivizedAd.Fetch();
        }
        if (!Heyzap.HZInterstitialAd.IsAvailable()) {
            Heyzap.HZInterstitialAd.Fetch();
        }
    }

    public void YesContinue() {
        continuePanel.Hide();
        RestartAfterContinue();
    }

    public void NoContinue() {
        continuePanel.Hide();
        FinalLose();
    }

    /// <summary>
    /// Compares lastScore with bestScore in integer percent. Above 85% it always offers, above 70%
    /// it offers with 70% odds, and otherwise with 20% odds. For example, best 20 and last 18 give
    /// 1800 &gt; 1700, so it offers.
    /// </summary>
    bool IsContinue() {
        int score = SaveLoad.savedGame.lastScore * 100;
        int best = SaveLoad.savedGame.bestScore;
        if (score > best * 85 || 
            (score > best * 70 && Random.value < 0.7f) ||
            Random.value < 0.2f
            ) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Picks at most one of interstitial, square banner or rating request. It fills the score
    /// labels, disables coin colliders, then shows the lose screen after a short delay.
    /// </summary>
    IEnumerator ShowLoseScreen() {
        // With last = 0 the interstitial shows at counts 4, 8, 12, 16, 20. The banner needs a
        // multiple of 5 with no interstitial, so it shows at 5, 10 and 15, while at 20 the
        // interstitial takes precedence.
        bool showInterstitial =
            SaveLoad.savedGame.isNoAds == 0 &&
           (playCountFromStart >= lastInterstitialPlayCount + 4) ;
        bool showSquareBanner =
            SaveLoad.savedGame.isNoAds == 0 &&
            playCountFromStart % 5 == 0  && 
            playCountFromStart > 1 &&
            !showInterstitial;
        if (showSquareBanner) {
            Debug.Log("<color=Cyan>!!!!!!!!!! Showing square = " + playCountFromStart +"</color>");
            Object.FindObjectOfType<TelbetorInit>().ShowTelbetorSquare();
            canShowSquareBanner = false;
        }
        if (showInterstitial) {
            Debug.Log("<color=Cyan>!!!!!!!!!! Showing interstitial = " + playCountFromStart + " and last Interstitial = " + lastInterstitialPlayCount + "</color>");
            Heyzap.HZInterstitialAd.Show();
            Heyzap.HZInterstitialAd.Fetch();
            // Records the count of this interstitial so that the next one waits four more final
            // losses.
            ChangeLastIterstitial();
            
        }
        // The rating request needs more than 40 saved plays and this run equal to the best score,
        // and only when neither ad was chosen.
        bool showRateMePanel =
            !SaveLoad.savedGame.rated &&
            SaveLoad.savedGame.playCount > 40 &&
            SaveLoad.savedGame.lastScore == SaveLoad.savedGame.bestScore && 
            !showInterstitial  && 
            !showSquareBanner
            ;
        if (showRateMePanel) {
            Object.FindObjectOfType<EMRaitingRequest>().RequestRating();
        }
        
        GetComponent<BigButtonManager>().ChooseButton();

        lastScoreText.text = SaveLoad.savedGame.lastScore.ToString();
        bestScoreText.text = SaveLoad.savedGame.bestScore.ToString();
        collectedLose.text = SaveLoad.savedGame.collected.ToString();
        foreach (GameObject coin in coins) {
            coin.GetComponent<Collider2D>().enabled = false;
        }
        audioController.PlaySound("lose");
        float time = 0.5f;
        // After a used continue, the red flash is already up from the earlier Lose, so the lose
        // screen follows almost at once.
        if (isWasContinue) {
            time = 0.05f;
        }
        yield return new WaitForSeconds(time);
        red.gameObject.SetActive(false);
        loseScreen.Show();
        setLoseBackground();
        foreach (Button b in buttonsToEnable) {
            if (b.gameObject.activeSelf) {
                b.SendMessage("Enable");
            }
        }
    }

    /// <summary>
    /// Marks a win as pending so that Play's timer does not lose, then restarts the short
    /// WaitForWin delay that ends in Win.
    /// </summary>
    public void BeginWaitForWin() {
        isWaitingForWin = true;
        StopCoroutine("WaitForWin");
        StartCoroutine("WaitForWin");
    }

    IEnumerator WaitForWin() {
        float _time = 0.2f;
        if (roll.Type == 0 || roll.Type == 7) {
            _time = 0.01f;
        } else if (roll.Type == 6 || roll.Type == 8) {
            _time = 0.01f;
        }
        yield return new WaitForSeconds(_time);
        Win("bottom");
    }

    /// <summary>
    /// Scores the round, may release a coin and a new record, and stops Play. A tentacle then
    /// sweeps the roll off in the given direction, and its tween completion starts the next round.
    /// For type 0 only "left" and "right" move anything.
    /// </summary>
    public void Win(string dir = "bottom") {
        tutorial.HideTutorial(true);
        isPlaying = false;
        wasWin = true;
        currentScore++;
        if (currentScore == nextCoinScore) {
            nextCoinScore += UnityEngine.Random.Range(2, 4);
            foreach (GameObject coin in coins) {
                if (!coin.activeSelf) {
                    coin.SetActive(true);
                    coin.SendMessage("Show");
                    break;
                }
            }
        }
        SaveLoad.savedGame.lastScore = currentScore;
        // bestScore and the saved best move together. The popup needs a best above 3 and shows
        // only once per run, but every new best is posted to the leaderboard.
        if (currentScore > bestScore) {
            bestScore = currentScore;
            SaveLoad.savedGame.bestScore = bestScore;
            if (bestScore > 3 && !newRecordShownThisTime) {
                newRecord.Show();
                newRecordShownThisTime = true;
            }
            FindObjectOfType<Leaderboard>().PostScoreToLeaderboard();
        }
        lastScoreText.text = currentScore.ToString();
        bestScoreText.text = bestScore.ToString();
        StopCoroutine("Play");
        if (roll.Type == 0) {
            if (dir == "left") {
                audioController.PlaySound("swooshIn");
                tentacleLeft.transform.position = new Vector3(tentacleLeft.transform.position.x,
                    roll.transform.position.y, -4);
                // The tentacle reaches the roll in 0.2 s. Its completion pushes the roll off and
                // starts the next round, while a second tween delayed 0.2 s pulls the tentacle
                // back off-screen.
                LeanTween.moveX(tentacleLeft, -2.5f, 0.2f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() => {
                    audioController.PlaySound("swooshOut");
                    roll.GoLeft();
                    PlayCoroutine();
                });
                // The running timer tween is cancelled first so it does not keep dragging the
                // white panel toward the lose position while it returns to start.
                LeanTween.cancel(whitePanel.gameObject);
                LeanTween.moveY(whitePanel, whitePanelPosStart, 0.2f).setEase(LeanTweenType.easeInOutCubic);
                LeanTween.moveX(tentacleLeft, -9f, 0.2f).setEase(LeanTweenType.easeOutCubic).setDelay(0.2f);
            } else if (dir == "right") {
                audioController.PlaySound("swooshIn");
                tentacleRight.transform.position = new Vector3(tentacleRight.transform.position.x,
                    roll.transform.position.y, -4);
                LeanTween.moveX(tentacleRight, 2.5f, 0.2f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() => {
                    audioController.PlaySound("swooshOut");
                    roll.GoRight();
                    PlayCoroutine();
                });
                LeanTween.cancel(whitePanel.gameObject);
                LeanTween.moveY(whitePanel, whitePanelPosStart, 0.2f).setEase(LeanTweenType.easeInOutCubic);
                LeanTween.moveX(tentacleRight, 9f, 0.2f).setEase(LeanTweenType.easeOutCubic).setDelay(0.2f);
            }
        } else if (roll.Type < 10) {
            audioController.PlaySound("swooshIn");
            tentacle.transform.position = new Vector3(roll.transform.position.x, tentacle.transform.position.y, -4);
            LeanTween.moveY(tentacle, -1.7f, 0.2f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() => {
                audioController.PlaySound("swooshOut");
                roll.GoDown();
                PlayCoroutine();
            });
            LeanTween.cancel(whitePanel.gameObject);
            LeanTween.moveY(whitePanel, whitePanelPosStart, 0.2f).setEase(LeanTweenType.easeInOutCubic);
            LeanTween.moveY(tentacle, -12.7f, 0.2f).setEase(LeanTweenType.easeOutCubic).setDelay(0.2f);
        }
    }

    void PlayCoroutine() {
        StartCoroutine("Play");
    }

    /// <summary>
    /// Same cover, reset and reveal sequence as Restart, but currentScore is kept. Coin and trap
    /// thresholds are set relative to it: at score 12 the next coin is at 14 or 15 and the next
    /// trap at 15 or 16.
    /// </summary>
    public void RestartAfterContinue() {
        float time = 0.2f;
        red.gameObject.SetActive(false);
        // The splash covers the screen after 0.2 s in 0.3 s, the reset runs hidden, and the splash
        // leaves at 0.7 s. When it has left, PlayCoroutine starts the round.
        LeanTween.moveY(splashScreen.gameObject, 0, 0.3f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(() => {
            CleanLevel();
            LeanTween.moveY(whitePanel, whitePanelPosStart, 0.00001f);
            mainMenu.Hide();
            loseScreen.Hide();
            shopScreen.Hide();
            gachaScreen.Hide();
            gachaPanel.HideStuff();
            setGameBackground();
            returnReturnables();
            hideCoins();
            audioController.PlaySound("gameplay");
            foreach (PeelsPool p in peelsPools) {
                p.Reset();
            }
            if (FindObjectOfType<HeadsPool>()) {
                FindObjectOfType<HeadsPool>().Reset();
            }
            roll.potato.Reset();
            roll1.Reset();
            roll2.Reset();
            roll.fish.blood.transform.position = Vector3.right * 1000;
        }).setDelay(time);
        nextCoinScore = currentScore + UnityEngine.Random.Range(2, 4);
        nextTrapScore = currentScore + UnityEngine.Random.Range(3, 5);
        LeanTween.moveY(splashScreen.gameObject, -20, 0.6f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.5f + time).setOnComplete(PlayCoroutine);
    }

    /// <summary>
    /// Starts a new run from a menu. It clears lastScore, starts the 10 s coin auto-collect, and
    /// places the first trap at score 3 or 4.
    /// </summary>
    public void Restart() {
        InvokeRepeating("AutoCollectCoins", 10, 10);
        Object.FindObjectOfType<TelbetorInit>().RemoveTelbetorSquare();
        SaveLoad.savedGame.lastScore = 0;
        float time = 0.2f;
        LeanTween.moveY(splashScreen.gameObject, 0, 0.3f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(() => {
            CleanLevel();
            LeanTween.moveY(whitePanel, whitePanelPosStart, 0.00001f);
            mainMenu.Hide();
            loseScreen.Hide();
            shopScreen.Hide();
            gachaPanel.HideStuff();
            gachaScreen.gameObject.SetActive(false);
            setGameBackground();
            returnReturnables();
            hideCoins();
            audioController.PlaySound("gameplay");
            foreach (PeelsPool p in peelsPools) {
                p.Reset();
            }
            if (FindObjectOfType<HeadsPool>()) {
                FindObjectOfType<HeadsPool>().Reset();
            }
            roll.potato.Reset();
            roll1.Reset();
            roll2.Reset();
            roll.fish.blood.transform.position = Vector3.right * 1000;
        }).setDelay(time);
        nextCoinScore = UnityEngine.Random.Range(2, 4);
        nextTrapScore = UnityEngine.Random.Range(3, 5);
        LeanTween.moveY(splashScreen.gameObject, -20, 0.6f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.5f + time).setOnComplete(PlayCoroutine);
    }

    /// <summary>
    /// Shows a random game background texture on the static renderer and turns off the moving one.
    /// </summary>
    void setGameBackground() {
        movingBackground.enabled = false;
        gameBackground.enabled = true;
        gameBackground.material.mainTexture = gameBgs[Random.Range(0, gameBgs.Length)];
    }

    void setMainBackground() {
        movingBackground.enabled = true;
        gameBackground.enabled = false;
        movingBackground.material.mainTexture = menuBg;
    }

    void setShopBackground() {
        movingBackground.enabled = true;
        gameBackground.enabled = false;
        movingBackground.material.mainTexture = shopBg;
    }

    public void setLoseBackground() {
        movingBackground.material.mainTexture = loseBg;
        movingBackground.enabled = true;
    }

    /// <summary>
    /// Every Returnable in the scene is sent back, found fresh on each call.
    /// </summary>
    void returnReturnables() {
        Returnable[] returnables = FindObjectsOfType<Returnable>();
        foreach (Returnable returnable in returnables) {
            returnable.Return();
        }
    }

    void hideCoins() {
        foreach (GameObject coin in coins) {
            if (coin.activeSelf) {
                coin.SendMessage("HideSelf");
            }
        }
    }

    /// <summary>
    /// Does nothing while the TelbetorInit promo is loaded.
    /// </summary>
    public void ShowMainMenu() {
        if (Object.FindObjectOfType<TelbetorInit>().telbetorPromoLoaded)
            return;

        Object.FindObjectOfType<TelbetorInit>().RemoveTelbetorSquare();
        float time = 0.2f;
        // Here the delay sits before the cover tween, but the timing matches Restart: covered by
        // 0.5 s and revealed from 0.7 s. The menu is shown when the reveal finishes.
        LeanTween.moveY(splashScreen.gameObject, 0, 0.3f).setEase(LeanTweenType.easeInOutCubic).setDelay(time).setOnComplete(() => {
            loseScreen.Hide();
            shopScreen.Hide();
            gachaScreen.gameObject.SetActive(false);
            gachaPanel.HideStuff();
            setMainBackground();
            returnReturnables();
            hideCoins();
            audioController.PlaySound("menu");
            foreach (PeelsPool p in peelsPools) {
                p.Reset();
            }
            if (FindObjectOfType<HeadsPool>()) {
                FindObjectOfType<HeadsPool>().Reset();
            }
            roll.potato.Reset();
            roll1.Reset();
            roll2.Reset();
            roll.fish.blood.transform.position = Vector3.right * 1000;
            CleanLevel();
            LeanTween.moveY(whitePanel, whitePanelPosHide, 0f);
        });
        collectedMain.text = SaveLoad.savedGame.collected.ToString();
        LeanTween.moveY(splashScreen.gameObject, -20, 0.6f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.5f + time).setOnComplete(mainMenu.Show);
    }

    private void OnDestroy() {
        SaveLoad.Save();
    }

    private void OnApplicationPause() {
        SaveLoad.Save();
    }

    /// <summary>
    /// Adds coins to the field and the save, and refreshes all three coin labels so that every
    /// screen agrees.
    /// </summary>
    public void TakeCoin(int howMany = 1) {
        collected += howMany;
        SaveLoad.savedGame.collected = collected;
        collectedMain.text = collected.ToString();
        collectedLose.text = collected.ToString();
        collectedShop.text = collected.ToString();
        audioController.PlaySound("coin");
        Debug.Log("Coin");
    }

     /// <summary>
     /// Mirrors TakeCoin without a sound. The amount is subtracted exactly as given.
     /// </summary>
     public void SpentMoney(int howMuch) {
        collected -= howMuch;
        SaveLoad.savedGame.collected = collected;
        collectedMain.text = collected.ToString();
        collectedLose.text = collected.ToString();
        collectedShop.text = collected.ToString();
    }

    /// <summary>
    /// Turns the hands window on at once and opens the shop's hand tab before the splash has
    /// covered the scene.
    /// </summary>
    public void ShowShop() {
        Object.FindObjectOfType<TelbetorInit>().RemoveTelbetorSquare();
        handsWindow.SetActive(true);

        float time = 0.2f;
        LeanTween.moveY(splashScreen.gameObject, 0, 0.3f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(() => {
            mainMenu.Hide();
            loseScreen.Hide();
            gachaScreen.gameObject.SetActive(false);
            gachaPanel.HideStuff();
            setShopBackground();
            returnReturnables();
            gachaScreen.gameObject.SetActive(false);
            hideCoins();
            audioController.PlaySound("menu");
            foreach (PeelsPool p in peelsPools) {
                p.Reset();
            }
            if (FindObjectOfType<HeadsPool>()) {
                FindObjectOfType<HeadsPool>().Reset();
            }
            roll.potato.Reset();
            roll1.Reset();
            roll2.Reset();
            roll.fish.blood.transform.position = Vector3.right * 1000;
            CleanLevel();
            LeanTween.moveY(whitePanel, whitePanelPosHide, 0f);
        }).setDelay(time);
        collectedShop.text = SaveLoad.savedGame.collected.ToString();
        LeanTween.moveY(splashScreen.gameObject, -20, 0.6f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.5f + time).setOnComplete(shopScreen.Show);
        shop.ShowHandTab();
    }

    /// <summary>
    /// Instead of the splash, the gacha panel's white overlay fades from 0.5 to 1 in 0.1 s after a
    /// 0.2 s delay. The scene is reset behind it and then it fades back to 0.
    /// </summary>
    public void ShowGacha(string whatToShow) {
        Object.FindObjectOfType<TelbetorInit>().RemoveTelbetorSquare();

        float time = 0.2f;
        LeanTween.value(gachaPanel.gameObject, 0.5f, 1, 0.1f).setEase(LeanTweenType.easeInOutCubic).setOnUpdate((val) => {
            gachaPanel.whitePanel.alpha = val;
        }).setOnComplete(() => {
            mainMenu.Hide();
            loseScreen.Hide();
            shopScreen.Hide();
            setShopBackground();
            returnReturnables();
            hideCoins();
            audioController.PlaySound("menu");
            foreach (PeelsPool p in peelsPools) {
                p.Reset();
            }
            if (FindObjectOfType<HeadsPool>()) {
                FindObjectOfType<HeadsPool>().Reset();
            }
            roll.potato.Reset();
            roll1.Reset();
            roll2.Reset();
            roll.fish.blood.transform.position = Vector3.right * 1000;
            CleanLevel();
            LeanTween.moveY(whitePanel, whitePanelPosHide, 0f);
            // "gacha" opens the gacha itself. Any other string, such as "video" or "storeVideo",
            // is passed to ShowStuff.
            if (whatToShow == "gacha") {
                gachaPanel.ShowGacha();
            } else {
                gachaPanel.ShowStuff(whatToShow);
            }
            LeanTween.value(gachaPanel.gameObject, 1f, 0f, 0.1f).setEase(LeanTweenType.easeInOutCubic).setOnUpdate((val) => {
                gachaPanel.whitePanel.alpha = val;
            });
        }).setDelay(time);
    }

    public void ShowRewardAfterVideoLose() {
        ShowGacha("video");
    }

    public void ShowRewardAfterVideoStore() {
        ShowGacha("storeVideo");
        Debug.Log("====== > Store gacha");
    }

    void ChangeLastIterstitial() {
        lastInterstitialPlayCount = playCountFromStart;
        Debug.Log("<color=Cyan>!!!!!!!!!! Last Interstitial is changed to = " + lastInterstitialPlayCount + "</color>");
    }

    /// <summary>
    /// Blocks all UI input for the given seconds by deactivating the event system object, then
    /// reactivates it.
    /// </summary>
    public void DisabaleEventSystem(float time) {
        StartCoroutine(DisabaleEventSystemCo(time));
    }

    IEnumerator DisabaleEventSystemCo(float time) {
        eventSystem.SetActive(false);
        yield return new WaitForSeconds(time);
        eventSystem.SetActive(true);
    }

}
