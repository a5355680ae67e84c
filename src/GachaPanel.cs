/*
 * Runs two reward screens: a gift box that bursts open and grants coins, and a two-box gacha that
 * can unlock a hand or roll style. For the gift box, ShowStuff records the reward mode, and
 * GiftBoxReadyToBoom (probably an animation event) flashes the screen, slides buttons in and pays
 * coins through ShowCoins. For the gacha, ShowGacha charges 100 and enables both boxes.
 * OpenLeftGacha or OpenRightGacha fills the boxes and starts the opening animation, and
 * GachaAnimationEnd then brings in the play button. Unlock state lives in the status arrays on
 * SaveLoad.savedGame, which both flows read and write.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class GachaPanel : MonoBehaviour {
	
	public Game game;
	public Animator gachaAnimaror;
	public Animator gachaGuyAnimator;
	public RectTransform gachaBubble;
	public GameObject gachaQuestionButton;
	public GameObject gachaPlayButton;

	public CanvasGroup whitePanel;
	public GameObject giftBox;
	public Animator giftBoxAnimator;
	public GameObject guy;
	public GameObject gachaParticles;
	public RectTransform homeButton;
	public RectTransform playButton;
	public RectTransform storeButton;

	public Text coinsNum;
	public GameObject handBoard;
	public GameObject rollBoard;
	public List<Sprite> handSprites;
	public List<Sprite> rollSprites;

	public GameObject coinPrefab;

	List<GameObject> coins = new List<GameObject>();

	/// <summary>
	/// Reward mode read by GiftBoxReadyToBoom: "video" and "storeVideo" pay 50, "gift" pays by gift
	/// count, and any other value pays nothing.
	/// </summary>
	public string whatToShow;

	public Image leftHandSprite;
	public Image leftRollSprite;
	public GameObject leftHandBoard;
	public GameObject leftRollBoard;
	public Image rightHandSprite;
	public Image rightRollSprite;
	public GameObject rightHandBoard;
	public GameObject rightRollBoard;

	public void Awake() {
		// A fixed pool of 15 coins is made once and reused by ShowCoins on every reward.
		for (int i = 0; i < 15; i++) {
			GameObject coin = Instantiate(coinPrefab);
			coins.Add(coin);
		}
		HideStuff();
		whitePanel.alpha = 0f;
		gachaParticles.SetActive(false);

		giftBoxAnimator.enabled = false;
	}

	public void ShowStuff(string _whatToShow)
	{
		game.audioController.PlaySound("gift");
		
		whatToShow = _whatToShow;

		giftBoxAnimator.enabled = true;
		guy.SetActive(true);
		giftBox.SetActive(true);
		giftBoxAnimator.SetTrigger("Show");

		foreach (GameObject coin in coins) {
			// Parks the coins far off to the side so the previous reward's coins are hidden until
			// ShowCoins puts them back at the origin.
			coin.transform.position = Vector3.right * 1000f;
		}
	}

	public void HideStuff()
	{
		giftBox.SetActive(false);
		guy.SetActive(false);
		gachaParticles.SetActive(false);
		coinsNum.text = string.Empty;

		handBoard.SetActive(false);
		rollBoard.SetActive(false);
	}

	public void GiftBoxReadyToBoom()
	{
		LeanTween.value(gameObject, 0f, 1f, 0.1f).setOnUpdate((float val)=> {
			whitePanel.alpha = val;
		}).setOnComplete(()=> {
			
			giftBox.SetActive(false);
			gachaParticles.SetActive(false);
			// Turning the particles off and then on again restarts the effect even if it was
			// already active.
			gachaParticles.SetActive(true);
			gachaParticles.GetComponent<ParticleSystem>().Play();

			LeanTween.value(gameObject, 1f, 0f, 0.1f).setOnUpdate((float val)=> {
				whitePanel.alpha = val;
			});

			LeanTween.move(homeButton, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInElastic);
			// Only "storeVideo" slides in the store button; every other mode slides in the play
			// button.
			if (whatToShow == "storeVideo")
				LeanTween.move(storeButton, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInElastic);
			else
				LeanTween.move(playButton, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInElastic);

			if (whatToShow == "video" || whatToShow == "storeVideo")
				ShowCoins(50);
			else if (whatToShow == "gift") {
				// Gifts pay 50 minus 10 per earlier gift: 0 earlier gives 50, 1 gives 40, 2 gives
				// 30, and 3 or more stays at 20. The counter goes up only after the payout.
				int amount = SaveLoad.savedGame.giftsRecieved >= 3 ? 20 : 50 - 10 * SaveLoad.savedGame.giftsRecieved;
				ShowCoins(amount);
				SaveLoad.savedGame.giftsRecieved++;
			}
		});
	}

	public void ShowCoins(int howMany)
	{
		foreach (GameObject coin in coins) {
			coin.transform.position = Vector3.zero;
			// Each coin flies from the origin to a random point within radius 2, which gives a
			// burst.
			LeanTween.move(coin, UnityEngine.Random.insideUnitSphere * 2f, 0.1f)
				.setEase(LeanTweenType.easeOutQuad);
		}

		coinsNum.text = "+" + howMany.ToString();

		// The displayed amount and the amount credited are the same value.
		game.TakeCoin(howMany);
	}

	public void ShowGacha() 
	{
		game.gachaScreen.gameObject.SetActive(true);
		gachaQuestionButton.SetActive(true);
		gachaPlayButton.GetComponent<RectTransform>().anchoredPosition = Vector2.up * 5.02f;
		gachaPlayButton.SetActive(false);

        FindObjectOfType<Game>().SpentMoney(100);
		gachaAnimaror.SetTrigger("Show");
		game.gachaScreen.Show();
		// Both boxes are re-enabled here because opening one box disables them.
		GameObject.Find("LeftBox").GetComponent<Button>().interactable = true;
		GameObject.Find("RightBox").GetComponent<Button>().interactable = true;
	}

	void PlaceGachaInBoxes(bool leftBoxChosen)
	{
		// With both kinds available, a first draw below 0.5 gives a hand, and otherwise the second
		// draw (always below 1.0) gives a roll. With only rolls, the roll needs the second draw
		// below 0.5, so half the time nothing is chosen and the id stays -1.
		float chanceForHand = isAnyLockedHandForGacha() ? 0.5f : 0f;
		float chanceForRoll = isAnyLockedRollForGacha() ? 0.5f : 0f;
		Debug.Log(chanceForHand + " " + chanceForRoll);

		int chosenId = -1;
		bool chosenHand = false;
		if (UnityEngine.Random.value < chanceForHand)
		{
			chosenId = randomLockedHandId();
			chosenHand = true;
		}
		else if (UnityEngine.Random.value < chanceForHand + chanceForRoll)
		{
			chosenId = randomLockedRollId();
			chosenHand = false;
		}
		PlaceGachaInBox(leftBoxChosen, chosenHand, chosenId);
		// Only the box the player picked is awarded. An id of -1 shows an empty board.
		if (chosenId > 0)
		{
			SetChosenGacha(chosenHand, chosenId);
		}

		Debug.Log("Chosen " + chosenId + " is hand " + chosenHand);

		// The odds are recomputed after the award, so the other box is drawn from the styles still
		// at status 0. It is only displayed and never granted.
		float chanceForHand2 = isAnyLockedHandForGacha() ? 0.5f : 0f;
		float chanceForRoll2 = isAnyLockedRollForGacha() ? 0.5f : 0f;

		int chosenId2 = -1;
		bool chosenHand2 = false;
		if (UnityEngine.Random.value < chanceForHand2)
		{
			chosenId2 = randomLockedHandId();
			chosenHand2 = true;
		}
		else if (UnityEngine.Random.value < chanceForHand2 + chanceForRoll2)
		{
			chosenId2 = randomLockedRollId();
			chosenHand2 = false;
		}
		PlaceGachaInBox(!leftBoxChosen, chosenHand2, chosenId2);
		
	}

	void PlaceGachaInBox(bool leftBoxChosen, bool handChosen, int chosenId)
	{
		if (leftBoxChosen) {
			leftHandSprite.gameObject.SetActive(false);
			leftRollSprite.gameObject.SetActive(false);
			if (handChosen) {
				leftHandBoard.SetActive(true);
				leftRollBoard.SetActive(false);
				if (chosenId > 0) {
					leftHandSprite.gameObject.SetActive(true);
					// Ids start at 1 because index 0 is never picked, so sprite lists are offset
					// by one.
					leftHandSprite.overrideSprite = handSprites[chosenId - 1];
				}
			}
			else {
				leftRollBoard.SetActive(true);
				leftHandBoard.SetActive(false);
				if (chosenId > 0) {
					leftRollSprite.gameObject.SetActive(true);
					leftRollSprite.overrideSprite = rollSprites[chosenId - 1];
				}
			}
		} 
		else {
			rightHandSprite.gameObject.SetActive(false);
			rightRollSprite.gameObject.SetActive(false);
			if (handChosen) {
				rightHandBoard.SetActive(true);
				rightRollBoard.SetActive(false);
				if (chosenId > 0) {
					rightHandSprite.gameObject.SetActive(true);
					rightHandSprite.overrideSprite = handSprites[chosenId - 1];
				}
			}
			else {
				rightRollBoard.SetActive(true);
				rightHandBoard.SetActive(false);
				if (chosenId > 0) {
					rightRollSprite.gameObject.SetActive(true);
					rightRollSprite.overrideSprite = rollSprites[chosenId - 1];
				}
			}
		}
	}	

	void SetChosenGacha(bool handChosen, int chosenId)
	{
		if (handChosen)
		{
			FindObjectOfType<TentacleView>().SetStyle(chosenId);
			// The previous style drops to status 1 and the new one becomes 2. The shop is
			// refreshed afterward to show this.
			SaveLoad.savedGame.handsStatuses[SaveLoad.savedGame.handStyle] = 1;
			SaveLoad.savedGame.handsStatuses[chosenId] = 2;
			SaveLoad.savedGame.handStyle = chosenId;
		}
		else
		{
			Roll[] rolls = FindObjectsOfType<Roll>();
			foreach (Roll roll in rolls) {
				roll.Style = chosenId;
			}
			SaveLoad.savedGame.rollsStatuses[SaveLoad.savedGame.rollStyle] = 1;
			SaveLoad.savedGame.rollsStatuses[chosenId] = 2;
			SaveLoad.savedGame.rollStyle = chosenId;
		}

		FindObjectOfType<Shop>().UpdateItemStatuses();
	}

	int randomLockedRollId()
	{
		List<int> lockedOnes = new List<int>();
		for (int i = 0; i < SaveLoad.savedGame.rollsStatuses.Length; i++) {
			// Index 0 is skipped, so -1 is returned when only index 0 has status 0, even though
			// isAnyLocked* counts index 0.
			if (SaveLoad.savedGame.rollsStatuses[i] == 0 && i > 0)
				lockedOnes.Add(i);
		}
		if (lockedOnes.Count > 0)
			return lockedOnes[UnityEngine.Random.Range(0, lockedOnes.Count)];
		else
			return -1;
	}

	int randomLockedHandId()
	{
		List<int> lockedOnes = new List<int>();
		for (int i = 0; i < SaveLoad.savedGame.handsStatuses.Length; i++) {
			if (SaveLoad.savedGame.handsStatuses[i] == 0 && i > 0)
				lockedOnes.Add(i);
		}
		if (lockedOnes.Count > 0)
			return lockedOnes[UnityEngine.Random.Range(0, lockedOnes.Count)];
		else
			return -1;
	}

	public void OpenLeftGacha()
	{
		// Both boxes are disabled first so only one pick can happen per spin.
		GameObject.Find("LeftBox").GetComponent<Button>().interactable = false;
		GameObject.Find("RightBox").GetComponent<Button>().interactable = false;
		PlaceGachaInBoxes(true);
		gachaAnimaror.SetTrigger("OpenLeft");
	}

	public void OpenRightGacha()
	{
		GameObject.Find("LeftBox").GetComponent<Button>().interactable = false;
		GameObject.Find("RightBox").GetComponent<Button>().interactable = false;
		PlaceGachaInBoxes(false);
		gachaAnimaror.SetTrigger("OpenRight");
	}

	public void GachaAnimationEnd()
	{
		// The bubble drops 800 units. Its return move reads the position after the drop, so adding
		// 800 brings it back to where it started.
		LeanTween.moveY(gachaBubble, gachaBubble.anchoredPosition.y - 800f, 0.2f)
			.setOnComplete(()=> {

				LeanTween.moveY(gachaBubble, gachaBubble.anchoredPosition.y + 800f, 0.2f);

				gachaQuestionButton.SetActive(false);
				gachaPlayButton.SetActive(true);
		});

		var guyRect = gachaGuyAnimator.GetComponent<RectTransform>();

		LeanTween.moveY(guyRect, guyRect.anchoredPosition.y - 800f, 0.2f)
			.setOnComplete(()=> {

				LeanTween.moveY(guyRect, guyRect.anchoredPosition.y + 800f, 0.2f);

				// The guy's Play trigger fires only after his drop completes.
				gachaGuyAnimator.SetTrigger("Play");
		});
	}

	public bool isAnyLockedHandForGacha()
	{
		// Any status of 0, including index 0, counts. The result only switches the 0.5 chance on
		// or off in PlaceGachaInBoxes.
		for (int i = 0; i < SaveLoad.savedGame.handsStatuses.Length; i++) {
			if (SaveLoad.savedGame.handsStatuses[i] == 0)
				return true;
		}
		return false;
	}

	public bool isAnyLockedRollForGacha()
	{
		for (int i = 0; i < SaveLoad.savedGame.rollsStatuses.Length; i++) {
			if (SaveLoad.savedGame.rollsStatuses[i] == 0)
				return true;
		}
		return false;
	}
}
