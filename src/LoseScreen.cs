/*
 * Show tweens the lose bubble to y 175 with an elastic ease and tells the restart object to enable
 * itself. Hide snaps the bubble back to the position recorded at Start.
 */
using UnityEngine;

public class LoseScreen : MonoBehaviour {
    public RectTransform LoseScreenBubble;
    public RectTransform CollectedText;
    public GameObject Coin;
    public GameObject Logo;
    public GameObject Guy;
    public GameObject restart;

    private Vector3 bubbleOriginalPos;

    Game game;

    void Awake()
    {
        game = GameObject.FindObjectOfType<Game>();
    }

    void Start ()
    {
        bubbleOriginalPos = LoseScreenBubble.position;
    }

    void Update () {
        
    }

    public void Show()
    {
        LeanTween.moveY(LoseScreenBubble, 175f, 1f).setEase(LeanTweenType.easeOutElastic);

        restart.SendMessage("Enable");
    }

    public void Hide()
    {
        LoseScreenBubble.position = bubbleOriginalPos;
    }
}
