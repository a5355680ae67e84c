/*
 * One day's reward tile. At Awake it copies on and off colours from the DailyRewards object and
 * shows its price. PlayReward marks the tile on, bursts particles, plays a sound and grants the
 * price to Game.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardDay : MonoBehaviour {
    public int price;

    [Space]
    public Image backPlate;
    public Image circle;
    public Text priceText;
    public Image checkIcon;

    [Space]
    public GameObject particles;
    public Transform starPosition;

    private Color backPlateOnCol;
    private Color circleOnCol;
    private Color backPlateOffCol;
    private Color circleOffCol;

    DailyRewards dailyRewScript;

	// Use this for initialization
	void Awake () {
        // Requires a DailyRewards object in the scene before this Awake reads its colours.
        dailyRewScript = FindObjectOfType<DailyRewards>();

        backPlateOnCol = dailyRewScript.backPlateOnCol;
        circleOnCol = dailyRewScript.circleOnCol;
        backPlateOffCol = dailyRewScript.backPlateOffCol;
        circleOffCol = dailyRewScript.circleOffCol;

        // The price gets a plus sign, so 50 becomes +50, using the value set before Awake.
        priceText.text = "+" + price;
        checkIcon.enabled = false;
        particles.SetActive(false);
    }

    public void SetOn()
    {
        backPlate.color = backPlateOnCol;
        circle.color = circleOnCol;
        checkIcon.enabled = true;
    }

    public void SetOff()
    {
        backPlate.color = backPlateOffCol;
        circle.color = circleOffCol;
        checkIcon.enabled = false;
    }

    public void PlayReward()
    {
        SetOn();

        particles.SetActive(true);
        // Emits 20 to 29 particles, since the integer upper bound is excluded.
        particles.GetComponent<ParticleSystem>().Emit(Random.Range(20, 30));

        FindObjectOfType<AudioController>().PlaySound("buying");

        FindObjectOfType<Game>().TakeCoin(price);
    }
}
