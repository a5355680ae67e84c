/*
 * One selectable board in the shop, drawn from its status and acting on presses. Press first
 * scrolls its carousel to this item, then acts by status. A locked item opens the gacha or shakes
 * the reward button, an unlocked one is selected, and a social one opens a page and is selected
 * half a second later. Choose and Unlock write the saved status arrays directly, apply the new
 * style to the scene, and ask Shop to redraw every item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour {

	public GameObject rewardedButtonStore;

	public GameObject item;
	private GameObject lockImage;
	public GameObject pricePanel;
	private GameObject arrow;

	private GameObject facebook;
	private GameObject instagram;

	public GameObject splash;

	/// <summary>
	/// Shop overwrites this from the saved arrays before it calls Draw.
	/// </summary>
	public ItemStatus status;

	public int index;
	/// <summary>
	/// 0 means a hand item and 1 a roll item; Press treats any non-zero value as a roll.
	/// </summary>
	public int type;
	public bool isRandom;

	void Awake() {
		// The board must have children at these paths, or Find returns null and .gameObject
		// throws.
		this.arrow = item.transform.Find("Holder/board/Arrow").gameObject;
		this.lockImage = item.transform.Find("Holder/board/Lock").gameObject;

		this.pricePanel = item.transform.Find("Holder/board/Price").gameObject;
		this.pricePanel.transform.Find("Text").GetComponent<Text>().text = "100";

		// The social badges are looked up only when the status at Awake matches, which is why Draw
		// checks them for null.
		if (status == ItemStatus.facebook) {
			this.facebook = item.transform.Find("Holder/board/Facebook").gameObject;
		}

		if (status == ItemStatus.instagram) {
			this.instagram = item.transform.Find("Holder/board/Instagram").gameObject;
		}

		item.GetComponent<Button>().onClick.AddListener(Press);
	}

	/// <summary>
	/// Draw turns on one indicator per status: lock and price for locked, the arrow for chosen, the
	/// matching badge for the two social statuses, and none of these for unlocked.
	/// </summary>
	public void Draw() {

		switch (status) {
			
			case ItemStatus.locked:
				lockImage.SetActive(true);
				arrow.SetActive(false);
				if (this.facebook != null) {this.facebook.SetActive(false);}
				if (this.instagram != null) {this.instagram.SetActive(false);}
				pricePanel.SetActive(true);
				break;
			case ItemStatus.unlocked:
				lockImage.SetActive(false);
				arrow.SetActive(false);
				if (this.facebook != null) {this.facebook.SetActive(false);}
				if (this.instagram != null) {this.instagram.SetActive(false);}
				pricePanel.SetActive(false);
				break;
			case ItemStatus.chosen:
				lockImage.SetActive(false);
				arrow.SetActive(true);
				if (this.facebook != null) {this.facebook.SetActive(false);}
				if (this.instagram != null) {this.instagram.SetActive(false);}
				pricePanel.SetActive(false);
				break;
			case ItemStatus.facebook:
				lockImage.SetActive(false);
				arrow.SetActive(false);
				if (this.facebook != null) {this.facebook.SetActive(true);}
				if (this.instagram != null) {this.instagram.SetActive(false);}
				pricePanel.SetActive(false);
				break;
			case ItemStatus.instagram:
				lockImage.SetActive(false);
				arrow.SetActive(false);
				if (this.facebook != null) {this.facebook.SetActive(false);}
				if (this.instagram != null) {this.instagram.SetActive(true);}
				pricePanel.SetActive(false);
				break;
			default:
				break;
		}
	}

	public void Press()
	{
		if(type == 0)
			 FindObjectOfType <Shop>().handSnap.InstantLerpToTargetItem(index);
		else
			FindObjectOfType <Shop>().rollSnap.InstantLerpToTargetItem(index);
		switch (status) {
			case ItemStatus.locked:
				// The gacha opens only when at least 100 have been collected; below that, the
				// reward button shakes instead.
				if (SaveLoad.savedGame.collected >= 100) {
					FindObjectOfType<Game>().ShowGacha("gacha");
				} else {
					ShakeRewardedButton();
				}
				break;
			case ItemStatus.unlocked:
				Choose();
				break;
			case ItemStatus.facebook:
				FindObjectOfType<OpenURL>().OpenFacebook();
				// The item is selected half a second after the link opens.
				LeanTween.delayedCall(0.5f, () => {
					Choose();
				});
				break;
			case ItemStatus.instagram:
				FindObjectOfType<OpenURL>().OpenInstagram();
				LeanTween.delayedCall(0.5f, () => {
					Choose();
				});
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Marks the item 1 in the matching array and plays the splash. It then throws the lock 15 to
	/// 20 units down and 2 to 3 units right over 0.5 s, and Choose marks the item 2.
	/// </summary>
	public void Unlock() {
		if (type == 0)
			SaveLoad.savedGame.handsStatuses[index] = 1;
		else if (type == 1)
			SaveLoad.savedGame.rollsStatuses[index] = 1;
		float y = lockImage.transform.position.y;
		splash.transform.position = lockImage.transform.position;
		splash.GetComponent<Animator>().SetTrigger("Splash");
		LeanTween.moveY(lockImage, y + UnityEngine.Random.Range(-15f, -20f), 0.5f).setEase(LeanTweenType.easeInBack).setDelay(0);
		LeanTween.moveX(lockImage, lockImage.transform.position.x + UnityEngine.Random.Range(2f, 3f), 0.5f).setDelay(0);
		Choose(true);
	}

	/// <summary>
	/// Order matters: the old selection is set back to 1 before the style index changes, otherwise
	/// the old entry would stay 2. For rolls, index 0 makes each Roll use its random style, and any
	/// other index selects controller index - 1.
	/// </summary>
	public void Choose(bool justUnlocked = false) {
		if (type == 0) {
            SaveLoad.savedGame.handsStatuses[SaveLoad.savedGame.handStyle] = 1;
            SaveLoad.savedGame.handStyle = this.index;
            SaveLoad.savedGame.handsStatuses[this.index] = 2;
            FindObjectOfType<TentacleView>().SetStyle(index);
        } else if (type == 1) {
            SaveLoad.savedGame.rollsStatuses[SaveLoad.savedGame.rollStyle] = 1;
            SaveLoad.savedGame.rollStyle = this.index;
            SaveLoad.savedGame.rollsStatuses[this.index] = 2;
            Roll[] rolls = FindObjectsOfType<Roll>();
        	foreach (Roll roll in rolls) {
        		roll.Style = index;
        	}
        }
        // Redraws all items so the previous and new selections show their updated status.
        FindObjectOfType<Shop>().UpdateItemStatuses();
    }

    private void ShakeRewardedButton() {
		rewardedButtonStore.GetComponent<ButtonShake>().PlayShake();
	}
}
