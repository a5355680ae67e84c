/*
 * Drives the shop, prize machine and gift box through a scripted Session by pressing buttons by
 * name, then reads scene objects and the shared SaveLoad.savedGame to see what changed. Most tests
 * build a GameState, open a Session at the menu and call OpenShop before acting, so no press lands
 * on a half-opened shop. Part and ContentX read one item's board child and a snap's scroll offset.
 * Status arrays read as 0 locked, 1 owned and 2 chosen, as the asserts after each choice show.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests {

    /// <summary>
    /// Fails the test unless the shop screen shows within the WaitFor limit of 3, so later asserts
    /// always see a fully opened shop.
    /// </summary>
    static void OpenShop(Session s) {
        s.Host.Press("ShopButton");
        Assert.True(s.WaitFor(() => Host.IsShown(s.Game.shopScreen), 3));
    }

    /// <summary>
    /// Finds an item by its scene name and returns its child at Holder/board/&lt;path&gt;. Both
    /// Find results are dereferenced directly, so a missing item or child throws instead of
    /// returning null.
    /// </summary>
    static GameObject Part(string item, string path) {
        return GameObject.Find(item).transform.Find("Holder/board/" + path).gameObject;
    }

    /// <summary>
    /// Horizontal offset of the snap's scroll content. The tests expect -400 per item index, e.g.
    /// -1200 for item 3 and -2000 for item 5.
    /// </summary>
    static float ContentX(ScrollSanp snap) {
        return snap.scrollRect.content.anchoredPosition.x;
    }

    [Fact]
    public void ShopOpensOnTheChosenHandAndSwitchesTabs() {
        GameState save = Session.OpenedToday();
        // Hand 3 is chosen and hand 1 only owned, so the arrow should mark item 3, and item 1
        // should show neither a lock nor an arrow.
        save.handStyle = 3;
        save.handsStatuses[1] = 1;
        save.handsStatuses[3] = 2;
        save.rollStyle = 1;
        using (Session s = new Session(save).AtMenu()) {
            OpenShop(s);
            Shop shop = s.Scene.shop;
            Assert.True(shop.handTab.activeSelf);
            Assert.False(shop.rollTab.activeSelf);
            // The hand list opens scrolled to the chosen item: 3 × -400 = -1200.
            Assert.Equal(-1200f, ContentX(shop.handSnap));
            Assert.True(Part("HandItem3", "Arrow").activeSelf);
            Assert.True(Part("HandItem7", "Lock").activeSelf);
            Assert.True(Part("HandItem7", "Price").activeSelf);
            // Hand 7 stays at status 0, so it shows its lock and a price of 100.
            Assert.Equal("100", Part("HandItem7", "Price").transform.Find("Text").GetComponent<Text>().text);
            Assert.False(Part("HandItem1", "Lock").activeSelf);
            Assert.False(Part("HandItem1", "Arrow").activeSelf);
            // Item 2 shows only the badge named for its own page, and a plain item such as 7 shows
            // none.
            Assert.True(Part("HandItem2", "Facebook").activeSelf);
            Assert.False(Part("HandItem2", "Instagram").activeSelf);
            Assert.False(Part("HandItem7", "Facebook").activeSelf);

            // Each tab hides the other. The roll list opens on rollStyle 1, so 1 × -400 = -400.
            s.Host.Press("RollTabButton");
            Assert.True(shop.rollTab.activeSelf);
            Assert.False(shop.handTab.activeSelf);
            Assert.Equal(-400f, ContentX(shop.rollSnap));
            Assert.True(Part("RollItem1", "Arrow").activeSelf);
            s.Host.Press("HandTabButton");
            Assert.True(shop.handTab.activeSelf);
            Assert.False(shop.rollTab.activeSelf);
        }
    }

    [Fact]
    public void ChoosingUnlockedStylesChangesHandsAndRolls() {
        GameState save = Session.OpenedToday();
        save.handsStatuses[5] = 1;
        save.rollsStatuses[4] = 1;
        using (Session s = new Session(save).AtMenu()) {
            OpenShop(s);
            // Pressing an owned item equips it at once. The old choice drops from 2 back to 1, the
            // new one rises to 2 and the game's hand sprite becomes hand5.
            s.Host.Press("HandItem5");
            Assert.Equal(5, SaveLoad.savedGame.handStyle);
            Assert.Equal(1, SaveLoad.savedGame.handsStatuses[1]);
            Assert.Equal(2, SaveLoad.savedGame.handsStatuses[5]);
            Assert.Equal("hand5", s.Game.tentacle.GetComponent<SpriteRenderer>().sprite.name);
            Assert.True(Part("HandItem5", "Arrow").activeSelf);
            // 5 × -400 = -2000, so the list re-centres on the new choice.
            Assert.Equal(-2000f, ContentX(s.Scene.shop.handSnap));

            s.Host.Press("RollTabButton");
            s.Host.Press("RollItem4");
            Assert.Equal(4, SaveLoad.savedGame.rollStyle);
            Assert.Equal(1, SaveLoad.savedGame.rollsStatuses[1]);
            Assert.Equal(2, SaveLoad.savedGame.rollsStatuses[4]);
            // Saved roll style 4 shows as Style 3 on both rolls, with controller 3 active and
            // controller 0 off. The roll's index is one below the saved style.
            foreach (Roll roll in new[] { s.Game.roll1, s.Game.roll2 }) {
                Assert.Equal(3, roll.Style);
                Assert.True(roll.rollControllers[3].gameObject.activeSelf);
                Assert.False(roll.rollControllers[0].gameObject.activeSelf);
            }
            s.Host.Press("ShopHomeButton");
            // After going home and starting a run, one tap must spawn at least one piece drawn
            // with piece4, the saved style's sprite.
            s.StartRun();
            s.Host.Tap();
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<RollPiece>(), p => p.GetComponent<SpriteRenderer>().sprite.name == "piece4");
        }
    }

    [Fact]
    public void RandomEntriesPickAmongUnlockedStylesEachRound() {
        GameState save = Session.OpenedToday();
        save.handsStatuses[5] = 1;
        save.rollsStatuses[4] = 1;
        using (Session s = new Session(save).AtMenu()) {
            OpenShop(s);
            // Item 0 on each tab is the random entry, and choosing it saves style 0.
            s.Host.Press("HandItem0");
            s.Host.Press("RollTabButton");
            s.Host.Press("RollItem0");
            Assert.Equal(0, SaveLoad.savedGame.handStyle);
            Assert.Equal(0, SaveLoad.savedGame.rollStyle);
            s.Host.Press("ShopHomeButton");
            // The fixed seed makes the 12 rounds repeatable, so the sets below always fill the
            // same way.
            UnityEngine.Random.InitState(7);
            s.StartRun();
            var hands = new System.Collections.Generic.HashSet<string>();
            var rolls = new System.Collections.Generic.HashSet<int>();
            for (int round = 0; round < 12; round++) {
                hands.Add(s.Game.tentacle.GetComponent<SpriteRenderer>().sprite.name);
                // The first round of a run keeps the roll's initial random style.
                if (round > 0) rolls.Add(s.Game.roll.Style);
                s.SetRound(1);
                s.Host.Tap();
                s.Host.Wait(1f);
            }
            // hand1 and hand5 are the only owned hands, and both must turn up over the 12 rounds.
            Assert.Subset(new System.Collections.Generic.HashSet<string> { "hand1", "hand5" }, hands);
            Assert.Equal(2, hands.Count);
            // Style indices 0 and 3 are the owned saved roll styles 1 and 4, each minus one.
            Assert.Subset(new System.Collections.Generic.HashSet<int> { 0, 3 }, rolls);
            Assert.Equal(2, rolls.Count);
        }
    }

    [Fact]
    public void LockedItemWithoutCoinsShakesTheVideoButtonAndBlocksInput() {
        // The default save cannot pay for locked hand 7, so pressing it shakes the video button
        // instead of opening the prize machine.
        using (Session s = new Session(Session.OpenedToday()).AtMenu()) {
            OpenShop(s);
            Transform video = GameObject.Find("ShopVideoButton").transform;
            Vector3 rest = video.localPosition;
            s.Host.Press("HandItem7");
            s.Host.Wait(0.3f);
            Assert.NotEqual(rest, video.localPosition);
            // While the shake runs, input is blocked, so a second press reports failure.
            Assert.False(s.Host.Press("HandItem7"));
            // A shake started during another still ends at the rest position.
            s.Host.Send("ShopVideoButton", "PlayShake");
            // 1.6 s covers both shakes. Afterwards the button is back at rest, input is restored
            // and nothing was bought.
            s.Host.Wait(1.6f);
            Assert.Equal(rest, video.localPosition);
            Assert.True(s.Scene.eventSystem.activeSelf);
            Assert.Equal(0, SaveLoad.savedGame.handsStatuses[7]);
            Assert.False(s.Game.gachaScreen.gameObject.activeSelf);
        }
    }

    [Theory]
    [InlineData("HandItem2", 2, "https://www.facebook.com/")]
    [InlineData("HandItem3", 3, "https://www.instagram.com/")]
    public void SocialItemsOpenTheirPageAndAreChosenHalfASecondLater(string item, int index, string url) {
        using (Session s = new Session(Session.OpenedToday()).AtMenu()) {
            OpenShop(s);
            s.Host.Press(item);
            // The page opening shows only as a [url] line in the session log.
            Assert.Contains("[url] " + url, s.Log.ToString());
            // The choice is deferred: right after the press hand 1 is still chosen, and after 0.6
            // s the item's own index is chosen.
            Assert.Equal(1, SaveLoad.savedGame.handStyle);
            s.Host.Wait(0.6f);
            Assert.Equal(index, SaveLoad.savedGame.handStyle);
            Assert.Equal(2, SaveLoad.savedGame.handsStatuses[index]);
            // Once an item is chosen, it hides both badges.
            Assert.False(Part(item, "Facebook").activeSelf);
            Assert.False(Part(item, "Instagram").activeSelf);
        }
    }

    [Fact]
    public void StoreVideoOpensTheGiftBoxThatPaysFifty() {
        GameState save = Session.OpenedToday();
        save.collected = 5;
        using (Session s = new Session(save).AtMenu()) {
            OpenShop(s);
            // About 1.5 s after the press, the box is open but the coins are still 5. Two seconds
            // later it pays, giving 5 + 50 = 55.
            s.Host.Press("ShopVideoButton");
            s.Host.Wait(1.5f);
            Assert.True(s.Scene.gachaPanel.giftBox.activeSelf);
            Assert.Equal(5, s.Game.collected);
            s.Host.Wait(2f);
            Assert.Equal(55, s.Game.collected);
            Assert.Equal("+50", s.Scene.gachaPanel.coinsNum.text);
            Assert.Equal(Vector2.zero, s.Scene.gachaPanel.storeButton.anchoredPosition);
            // The gift box's store button must lead back to the shop.
            s.Host.Press("GiftStoreButton");
            Assert.True(s.WaitFor(() => Host.IsShown(s.Game.shopScreen), 3));
        }
    }

    [Fact]
    public void PrizeMachineSpendsAHundredAndEquipsWhatTheBoxHolds() {
        GameState save = Session.OpenedToday();
        save.collected = 150;
        using (Session s = new Session(save).AtMenu()) {
            OpenShop(s);
            // With 150 coins, pressing a locked item opens the prize machine and spends 100. The
            // remaining 50 show in both the count and the shop label.
            s.Host.Press("HandItem7");
            s.Host.Wait(0.5f);
            GachaPanel gacha = s.Scene.gachaPanel;
            Assert.True(s.Game.gachaScreen.gameObject.activeSelf);
            Assert.Equal(50, s.Game.collected);
            Assert.Equal("50", s.Game.collectedShop.text);
            Assert.False(gacha.gachaPlayButton.activeSelf);

            // Locked counts taken before the draw. The draw must unlock exactly one item, and
            // whichever count fell tells whether a hand or a roll was won.
            int hands = SaveLoad.savedGame.handsStatuses.Count(x => x == 0);
            int rolls = SaveLoad.savedGame.rollsStatuses.Count(x => x == 0);
            s.Host.Press("LeftBox");
            // After one pick, neither box can be pressed again.
            Assert.False(GameObject.Find("LeftBox").GetComponent<Button>().interactable);
            Assert.False(GameObject.Find("RightBox").GetComponent<Button>().interactable);
            Assert.Equal(hands + rolls - 1, SaveLoad.savedGame.handsStatuses.Count(x => x == 0) + SaveLoad.savedGame.rollsStatuses.Count(x => x == 0));
            bool hand = SaveLoad.savedGame.handsStatuses.Count(x => x == 0) < hands;
            Image won = hand ? gacha.leftHandSprite : gacha.leftRollSprite;
            Assert.True(won.gameObject.activeSelf);
            // The won item is equipped at once (status 2), and the left sprite carries its name,
            // e.g. roll3 for roll style 3.
            int style = hand ? SaveLoad.savedGame.handStyle : SaveLoad.savedGame.rollStyle;
            Assert.Equal(2, (hand ? SaveLoad.savedGame.handsStatuses : SaveLoad.savedGame.rollsStatuses)[style]);
            Assert.Equal((hand ? "hand" : "roll") + style, won.overrideSprite.name);
            Assert.True(gacha.rightHandSprite.gameObject.activeSelf || gacha.rightRollSprite.gameObject.activeSelf);

            // The play button replaces the question button only after 2 s. Pressing it closes the
            // machine 2 s later.
            s.Host.Wait(2f);
            Assert.True(gacha.gachaPlayButton.activeSelf);
            Assert.False(gacha.gachaQuestionButton.activeSelf);
            s.Host.Press("GachaPlayButton");
            s.Host.Wait(2f);
            Assert.False(s.Game.gachaScreen.gameObject.activeSelf);
        }
    }

    [Theory]
    [InlineData(1, 40)]
    [InlineData(3, 20)]
    public void GiftsPayLessEachTimeDownToTwenty(int received, int paid) {
        GameState save = Session.OpenedToday();
        save.giftsRecieved = received;
        using (Session s = new Session(save).AtMenu()) {
            // The gift box is opened by message from 0 coins. With 1 earlier gift it pays 40 and
            // with 3 it pays 20, and giftsRecieved then rises by one.
            s.Host.Send("Game", "ShowGacha", "gift");
            s.Host.Wait(2f);
            Assert.Equal(paid, s.Game.collected);
            Assert.Equal(received + 1, SaveLoad.savedGame.giftsRecieved);
            // Going home must close the box and remove its home button from the scene.
            s.Host.Press("GiftHomeButton");
            Assert.True(s.WaitFor(() => s.MenuShown, 3));
            Assert.False(s.Scene.gachaPanel.giftBox.activeSelf);
            Assert.Null(GameObject.Find("GiftHomeButton"));
        }
    }

    [Fact]
    public void LoseScreenGiftAndVideoOpenTheGiftBox() {
        using (Session s = new Session(Session.OpenedToday())) {
            s.StartRun();
            for (int run = 1; run <= 3; run++) {
                // The first loss offers only replay. Later losses are paid through the gift button
                // and then the video button, each adding 50 after 3 s.
                s.LoseRun();
                int before = s.Game.collected;
                // The first lose screen offers neither a gift nor a video.
                if (run == 1) Assert.True(s.Scene.bigButtons.centerReplayButton.activeSelf);
                if (run == 2) s.Host.Press("GiftButton");
                if (run == 3) s.Host.Press("VideoButton");
                if (run > 1) {
                    s.Host.Wait(3f);
                    Assert.Equal(before + 50, s.Game.collected);
                }
                // Replaying, or playing on from the gift box, starts a new run, so the next
                // LoseRun has a live run to lose.
                s.Host.Press(run == 1 ? "CenterReplayButton" : "GiftPlayButton");
                s.Host.Wait(2f);
            }
        }
    }
}
