/*
 * Shop screen controller that copies saved status numbers into the roll and hand item lists and
 * switches between the roll and hand tabs. Each tab change toggles the matching on and off tab
 * graphics and snaps that tab's scroller to the saved style index. ShopItem calls
 * UpdateItemStatuses after each choice, so every item redraws from the saved arrays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour {

	public Game game;

	public GameObject goodsTypeButton;

	public Text yesNoText;

	public GameObject yesNoPanel;

	public GameObject mainPanel;

	public GameObject mainBubble;

	public GameObject moneyBubble;
	public Text moneyText;

	public GameObject guyMouth;
	public Sprite funMouth;
	public Sprite sadMouth;

	public List<ShopItem> rollItems;
	public List<ShopItem> handItems;

	public GameObject rollBoardsPanel;
	public GameObject handBoardsPanel;

	public Image shopButtonMain;
	public Image shopButtonLose;

	public Sprite buttonEmpty;
	public Sprite buttonFull;

	public GameObject rollTabOnToggle;
	public GameObject rollTabOffToggle;
	public GameObject handTabOnToggle;
	public GameObject handTabOffToggle;

	public GameObject rollTab;
	public GameObject handTab;

	public ScrollSanp rollSnap;
	public ScrollSanp handSnap;

	public string currentGoodsType = "hand";

	public int minPrice = 75;

	public bool isShopWorking = true;

	// Use this for initialization
	void Start () {
		UpdateItemStatuses();
	
	}

	/// <summary>
	/// Items are matched to the saved arrays by list position, so item i shows status i; each list
	/// must not be longer than its saved array.
	/// </summary>
	public void UpdateItemStatuses() {
		for (int i = 0; i < handItems.Count; i++) {
			handItems[i].status = (ItemStatus)SaveLoad.savedGame.handsStatuses[i];
			handItems[i].Draw();
		}
		for (int i = 0; i < rollItems.Count; i++) {
			rollItems[i].status = (ItemStatus)SaveLoad.savedGame.rollsStatuses[i];
			rollItems[i].Draw();
		}
	}

	public void ShowRollTab() {
		rollTabOnToggle.SetActive(true);
		handTabOnToggle.SetActive(false);
		rollTabOffToggle.SetActive(false);
		handTabOffToggle.SetActive(true);
		// Turning the tab off and on again makes Unity run its OnDisable and OnEnable even when it
		// was already active.
		rollTab.SetActive(false);
		rollTab.SetActive(true);
		handTab.SetActive(false);
		rollSnap.gameObject.SetActive(true);
        // Snaps at once to the saved selection, the same index ShopItem stores when an item is
        // chosen.
        rollSnap.InstantLerpToTargetItem(SaveLoad.savedGame.rollStyle);
	}

	public void ShowHandTab() {
		rollTabOnToggle.SetActive(false);
		handTabOnToggle.SetActive(true);
		rollTabOffToggle.SetActive(true);
		handTabOffToggle.SetActive(false);
		// Same reset as the roll tab: the hand tab is switched off before being switched back on.
		handTab.SetActive(false);
		rollTab.SetActive(false);
		handTab.SetActive(true);
		handSnap.gameObject.SetActive(true);
        handSnap.InstantLerpToTargetItem(SaveLoad.savedGame.handStyle);
        Debug.Log(SaveLoad.savedGame.handStyle);
	}
}
