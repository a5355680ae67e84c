/*
 * Opens a Session at the main menu and presses its buttons to check settings and services: sound
 * and vibration toggles and their saving, the remove-ads purchase and restore, leaderboard sign-in
 * and posting, screenshot sharing, outside links and rating, the ad test suite, cross-promotion
 * callbacks and the menu's moving parts. Results are read from saved-game fields, engine state
 * such as AudioListener, sprite names, and lines the services write to the session log, counted
 * with Count.
 */
using System.IO;
using System.Linq;
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests {

    /// <summary>
    /// True when the button stands at its MovableUI target position, that is, has slid into place.
    /// </summary>
    static bool Placed(Image button) {
        return button.rectTransform.anchoredPosition == (Vector2)button.GetComponent<MovableUI>().targetPosition;
    }

    [Fact]
    public void EitherSoundButtonTogglesBothAndIsSaved() {
        using (Session s = new Session(Session.OpenedToday()).AtMenu()) {
            Image sound = GameObject.Find("Sound").GetComponent<Image>();
            Image sound2 = GameObject.Find("Sound2").GetComponent<Image>();
            // On the menu only Sound is in place; Sound2 comes with the lose screen.
            Assert.True(Placed(sound));
            Assert.False(Placed(sound2));
            s.Host.Press("Sound");
            Assert.Equal(0f, AudioListener.volume);
            Assert.False(SaveLoad.savedGame.soundOn);
            // One press mutes, saves the setting and switches both buttons' sprites, so the two
            // always agree.
            Assert.Equal("sound_off", sound.sprite.name);
            Assert.Equal("sound_off", sound2.sprite.name);
            s.Host.Press("PlayButton");
            s.Host.Wait(2f);
            Assert.False(Placed(sound));
            s.LoseRun();
            s.Host.Wait(1f);
            // A second after the loss Sound2 is in place, and it turns sound back on for both.
            Assert.True(Placed(sound2));
            s.Host.Press("Sound2");
            Assert.Equal(1f, AudioListener.volume);
            Assert.True(SaveLoad.savedGame.soundOn);
            Assert.Equal("sound_on", sound.sprite.name);
            Assert.Equal("sound_on", sound2.sprite.name);
        }
    }

    [Fact]
    public void VibrationToggleIsSavedAndALossVibrates() {
        using (Session s = new Session(Session.OpenedToday()).AtMenu()) {
            s.Host.Send("Vibro", "TurnButtonOn");
            s.Host.Press("VibroButton");
            // Turning vibration on logs one Success haptic.
            Assert.True(SaveLoad.savedGame.vibroOn);
            Assert.Equal(1, s.Count("[haptic] Success"));
            // Resetting and loading again reads the setting back from disk, so it was saved.
            SaveLoad.ResetSave();
            SaveLoad.Load();
            Assert.True(SaveLoad.savedGame.vibroOn);

            s.Host.Press("PlayButton");
            s.Host.Wait(2f);
            s.LoseRun();
            Assert.Equal(1, s.Count("[haptic] ImpactLight"));
            s.Host.Press("HomeButton");
            s.Host.Wait(2f);
            s.Host.Press("VibroButton");
            Assert.False(SaveLoad.savedGame.vibroOn);
            Assert.Equal("vibro_off", GameObject.Find("VibroButton").GetComponent<Image>().sprite.name);
        }
    }

    [Fact]
    public void RemovingAdsIsRefusedUnpaid() {
        using (Session s = new Session(Session.OpenedToday()).AtMenu()) {
            // The first press finds IAP not ready and brings it up; the second reaches the store,
            // where the purchase fails.
            s.Host.Press("NoAdsButton");
            Assert.Equal(1, s.Count("[alert] In-App purchase is unavailable"));
            Assert.True(IAPManager.IsInitialized());
            s.Host.Press("NoAdsButton");
            Assert.Equal(1, s.Count("[alert] Remove Ads purchase: Purchase failed"));
            // Restore with nothing owned reports the same failure.
            s.Host.Send("Billing", "RestorePressed");
            Assert.Equal(2, s.Count("[alert] Remove Ads purchase: Purchase failed"));
            // Calling the removal and completion handlers directly only logs that removal is left
            // to a completed purchase: isNoAds stays 0 and the button stays.
            s.Host.Send("Heyzap", "RemoveAds");
            s.Host.Send("Billing", "PurchaseCompletedHandler");
            Assert.Equal(2, s.Count("is left to a completed purchase"));
            Assert.Equal(0, SaveLoad.savedGame.isNoAds);
            Assert.True(GameObject.Find("NoAdsButton") != null);
        }
    }

    [Fact]
    public void OwnedRemoveAdsIsRestoredAndStopsAds() {
        using (Session s = new Session(Session.OpenedToday()).AtMenu()) {
            IAPManager.SetOwnedForTest("Remove Ads");
            // The first press only brings IAP up; the restore then finds the owned item and
            // removes ads in the save, the ad controller and the menu.
            s.Host.Press("NoAdsButton");
            s.Host.Send("Billing", "RestorePressed");
            Assert.Equal(1, SaveLoad.savedGame.isNoAds);
            Assert.True(HeyzapController.isNoAds);
            // GameObject.Find returns only active objects, so this holds whether the button was
            // destroyed or hidden.
            Assert.Null(GameObject.Find("NoAdsButton"));
            // Closing a cross promotion otherwise shows a banner (see
            // TestSuiteAndCrossPromotionCallbacks); with ads removed none is shown, and the flag
            // survives a restart.
            s.Host.Send("TelbetorInit", "CrossPromoClosed", "closed");
            Assert.Equal(0, s.Count("[ads] banner shown"));
            s.Host.Quit();
            s.Start();
            Assert.True(HeyzapController.isNoAds);
        }
    }

    [Fact]
    public void LeaderboardSignsInFirstThenShowsTheBest() {
        GameState save = Session.OpenedToday();
        save.bestScore = 12;
        using (Session s = new Session(save).AtMenu()) {
            s.Host.Press("LeaderboardButton");
            // The first press only signs in and reports the board unavailable.
            Assert.Equal(1, s.Count("[alert] Leaderboard is unavailable"));
            Assert.True(GameServiceManager.IsInitialized());
            s.Host.Press("PlayButton");
            s.Host.Wait(2f);
            // Round 1 is won by one tap; 13 such rounds make a score of 13, one past the saved
            // best of 12.
            for (int i = 0; i < 13; i++) {
                s.SetRound(1);
                s.Host.Tap();
                s.Host.Wait(1f);
            }
            s.Host.Press("LeaderboardButton");
            Assert.Equal(13, GameServiceManager.BestScores.Values.Single());
            Assert.Contains(": 13", s.Log.ToString().Split('\n').Last(l => l.StartsWith("[leaderboard]")));
        }
    }

    [Fact]
    public void ShareWritesTheScreenshotThenSharesIt() {
        using (Session s = new Session(Session.OpenedToday()).AtMenu()) {
            SaveLoad.savedGame.lastScore = 6;
            s.Host.Press("ShareButton");
            // The share image's score label carries the saved last score, 6, inside markup.
            Assert.Contains("SCORE:", s.Scene.localization.score[1].text);
            Assert.Contains(">6<", s.Scene.localization.score[1].text);
            string path = Path.Combine(s.Folder, "screenshot.png");
            Assert.True(File.Exists(path));
            byte[] png = File.ReadAllBytes(path);
            // The file starts with the PNG signature; bytes 16 to 23 are the IHDR width and
            // height, big-endian, so the screenshot is 1024 by 512.
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, png.Take(4));
            Assert.Equal(1024, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
            Assert.Equal(512, (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);
            // Sharing is deferred: no share line yet, then exactly one within 0.25 s naming the
            // score and the file's path.
            Assert.Equal(0, s.Count("[share]"));
            s.Host.Wait(0.25f);
            string share = s.Log.ToString().Split('\n').Single(l => l.StartsWith("[share]"));
            Assert.Contains("I scored 6 points", share);
            Assert.Contains(path, share);
        }
    }

    [Fact]
    public void LinksOpenTheirWebAddressesAndRatingIsRecorded() {
        using (Session s = new Session(Session.OpenedToday()).AtMenu()) {
            s.Host.Press("TwitterButton");
            s.Host.Press("FacebookButton");
            s.Host.Press("InstagramButton");
            // The stub's OpenURL writes each address to the log with a [url] prefix, which is what
            // these checks read.
            Assert.Contains("[url] https://www.twitter.com/", s.Log.ToString());
            Assert.Contains("[url] https://www.facebook.com/", s.Log.ToString());
            Assert.Contains("[url] https://www.instagram.com/", s.Log.ToString());
            Assert.False(SaveLoad.savedGame.rated);
            // Rating opens the store page for the app's own identifier and marks the game rated.
            s.Host.Press("RateButton");
            Assert.Contains("[url] market://details?id=" + Application.identifier, s.Log.ToString());
            Assert.True(SaveLoad.savedGame.rated);
        }
    }

    [Fact]
    public void TestSuiteAndCrossPromotionCallbacks() {
        using (Session s = new Session(Session.OpenedToday()).AtMenu()) {
            s.Host.Press("TestSuiteButton");
            Assert.Equal(1, s.Count("[ads] test suite"));

            s.Host.Press("ShopButton");
            s.Host.Wait(2f);
            // A loaded cross promotion mutes the menu music, and while it is open ShowMainMenu
            // does not bring the menu back.
            s.Host.Send("TelbetorInit", "CrossPromoLoaded", "loaded");
            Assert.Equal(0f, s.Game.audioController.menuTrackSource.volume);
            s.Game.ShowMainMenu();
            s.Host.Wait(2f);
            Assert.False(s.MenuShown);

            // Closing it restores the music, shows one banner and lets the menu return within 3 s;
            // a failed promotion also lets it return.
            s.Host.Send("TelbetorInit", "CrossPromoClosed", "closed");
            Assert.Equal(1f, s.Game.audioController.menuTrackSource.volume);
            Assert.Equal(1, s.Count("[ads] banner shown"));
            Assert.True(s.WaitFor(() => s.MenuShown, 3));

            s.Host.Press("ShopButton");
            s.Host.Wait(2f);
            s.Host.Send("TelbetorInit", "CrossPromoFailed", "failed");
            Assert.True(s.WaitFor(() => s.MenuShown, 3));
        }
    }

    [Fact]
    public void CharacterTogglesItsAnimationAndBouncesBack() {
        using (Session s = new Session(Session.OpenedToday()).AtMenu()) {
            GameObject guy = GameObject.Find("GuyButton");
            Animator animator = guy.GetComponent<Animator>();
            RectTransform rect = (RectTransform)guy.transform;
            Vector2 placed = rect.anchoredPosition;
            // A press stops the animator and bumps the character off its place; within a second it
            // is back, and a second press restarts the animator.
            s.Host.Press("GuyButton");
            Assert.False(animator.enabled);
            Assert.NotEqual(placed, rect.anchoredPosition);
            s.Host.Wait(1f);
            Assert.Equal(placed, rect.anchoredPosition);
            s.Host.Press("GuyButton");
            Assert.True(animator.enabled);
        }
    }

    [Fact]
    public void DecorationsMoveEveryFrame() {
        using (Session s = new Session(Session.OpenedToday()).AtMenu()) {
            Transform background = GameObject.Find("MovingBackground").transform;
            Transform logo = GameObject.Find("Logo").transform;
            RectTransform clouds = (RectTransform)GameObject.Find("MenuClouds").transform;
            Vector3 backgroundAt = background.position;
            float logoAngle = logo.localEulerAngles.z;
            Vector3 cloudsAt = clouds.localPosition;
            s.Host.Press("ShopButton");
            s.Host.Wait(1.5f);
            Transform arrow = GameObject.Find("ShopArrowHint").transform;
            float arrowY = arrow.localPosition.y;
            RectTransform bubble = (RectTransform)GameObject.Find("ShopBubble").transform;
            Vector2 bubbleAt = bubble.anchoredPosition;
            // Background, clouds, logo angle and the shop's arrow and bubble all change within 0.3
            // s, with no engine errors.
            s.Host.Wait(0.3f);
            Assert.NotEqual(backgroundAt, background.position);
            Assert.NotEqual(cloudsAt, clouds.localPosition);
            Assert.NotEqual(bubbleAt, bubble.anchoredPosition);
            Assert.NotEqual(logoAngle, logo.localEulerAngles.z);
            Assert.NotEqual(arrowY, arrow.localPosition.y);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
