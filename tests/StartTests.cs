/*
 * Checks start-up, the daily reward, saving and loading, and several menu and layout scripts by
 * launching a Session on a prepared GameState, then reading the scene, the log and
 * SaveLoad.savedGame. Some tests call Quit and then Start on the same Session, so the values
 * checked afterwards come from what was written to its folder. Others replace the host or change
 * the process locale or screen size before reading the results.
 */
using System;
using UnityEngine;
using Xunit;

public class StartTests {

    [Fact]
    public void StartsToMainMenuWithSavedCoinsOnline() {
        GameState save = Session.OpenedToday();
        save.collected = 123;
        using (Session s = new Session(save)) {
            Assert.True(s.WaitFor(() => s.MenuShown, 5));
            Assert.Equal("123", s.Game.collectedMain.text);
            // An online start must log a [promo] line, raise no engine errors and keep the daily
            // panel hidden.
            Assert.Contains("[promo]", s.Log.ToString());
            Assert.Empty(EngineHost.Errors);
            Assert.False(Host.IsShown(s.Scene.dailyRewardsPanel));
        }
    }

    [Fact]
    public void OfflineOpensMenuWithoutPromotion() {
        using (Session s = new Session(Session.OpenedToday(), online: false)) {
            Assert.True(s.WaitFor(() => s.MenuShown, 5));
            // Offline, the menu still opens but no [promo] line is logged.
            Assert.DoesNotContain("[promo]", s.Log.ToString());
        }
    }

    [Fact]
    public void FirstLaunchPaysTheFirstDayAndCloseOpensMenu() {
        // A fresh save shows the daily panel. The first day's 10 coins arrive after a short delay
        // rather than at once, and they start the streak at 1.
        using (Session s = new Session()) {
            Assert.True(s.WaitFor(() => Host.IsShown(s.Scene.dailyRewardsPanel), 5));
            Assert.Equal(0, s.Game.collected);
            s.Host.Wait(1.2f);
            Assert.Equal(10, s.Game.collected);
            Assert.Equal(1, SaveLoad.savedGame.daysInRow);
            Assert.True(s.Host.Press("DailyCloseButton"));
            Assert.True(s.WaitFor(() => s.MenuShown, 5));
            Assert.False(Host.IsShown(s.Scene.dailyRewardsPanel));
        }
    }

    [Theory]
    [InlineData(1, 2, true, 30, 3)]   // the day after: the streak goes on
    [InlineData(1, 5, true, 100, 0)]  // the sixth day pays and the streak wraps
    [InlineData(0, 2, false, 0, 2)]   // the same day: nothing
    [InlineData(3, 4, false, 0, 0)]   // a missed day resets the streak
    public void DailyRewardFollowsTheLastOpenedDay(int daysAgo, int daysInRow, bool shows, int paid, int daysAfter) {
        GameState save = new GameState();
        // The last opening is set daysAgo before today. Whatever the case, the save ends stamped
        // with today's date.
        save.lastOpenedDate = DateTime.Now.Date.AddDays(-daysAgo);
        save.daysInRow = daysInRow;
        using (Session s = new Session(save)) {
            // 4 s lets the panel and any payment finish before the coins and streak are read.
            s.Host.Wait(4f);
            Assert.Equal(shows, Host.IsShown(s.Scene.dailyRewardsPanel));
            Assert.Equal(paid, s.Game.collected);
            Assert.Equal(daysAfter, SaveLoad.savedGame.daysInRow);
            Assert.Equal(DateTime.Now.Date, SaveLoad.savedGame.lastOpenedDate);
        }
    }

    [Fact]
    public void QuitSavesAndNextStartLoads() {
        using (Session s = new Session()) {
            s.Host.Wait(3.5f);
            s.Host.Press("DailyCloseButton");
            Assert.True(s.WaitFor(() => s.MenuShown, 5));
            // Turns sound off. It is saved as soundOn false and, after the restart, applied as
            // volume 0 within a second.
            s.Host.Press("Sound");
            SaveLoad.savedGame.bestScore = 7;
            SaveLoad.savedGame.handStyle = 3;
            SaveLoad.savedGame.sushiTutorial = false;
            // Quit writes the save, and Start reloads the same folder. Every value below,
            // including the first day's 10 coins and streak of 1, must come back from disk.
            s.Host.Quit();

            s.Start();
            Assert.Equal(10, s.Game.collected);
            Assert.Equal(7, s.Game.bestScore);
            Assert.False(SaveLoad.savedGame.soundOn);
            Assert.Equal(3, SaveLoad.savedGame.handStyle);
            Assert.False(SaveLoad.savedGame.sushiTutorial);
            Assert.Equal(1, SaveLoad.savedGame.daysInRow);
            s.Host.Wait(1f);
            Assert.Equal(0f, AudioListener.volume);
        }
    }

    [Fact]
    public void ResetSaveStartsFromANewSaveAndQuitWritesIt() {
        GameState save = Session.OpenedToday();
        save.collected = 40;
        save.bestScore = 9;
        save.rollStyle = 4;
        using (Session s = new Session(save)) {
            // A host built with resetSave starts from a new GameState: coins and best score drop
            // to 0, roll style returns to 1, and the next Quit writes that over the old save.
            s.Host = new Host(s.Folder, output: s.Log, resetSave: true);
            Assert.Equal(0, s.Game.collected);
            Assert.Equal(0, s.Game.bestScore);
            s.Host.Quit();

            s.Start();
            Assert.Equal(0, s.Game.bestScore);
            Assert.Equal(1, SaveLoad.savedGame.rollStyle);
            Assert.Equal(0, SaveLoad.savedGame.collected);
        }
    }

    [Fact]
    public void CorruptSaveStopsAwakeAndStateStillPrints() {
        using (Session s = new Session()) {
            // Text that is not a save makes loading throw a SerializationException, yet the host
            // must still answer the state and wait commands.
            System.IO.File.WriteAllText(s.Folder + "/savedGames1.gd", "not a save");
            s.Start();
            Assert.Contains(EngineHost.Errors, e => e is System.Runtime.Serialization.SerializationException);
            Assert.True(s.Host.Execute("state"));
            Assert.Contains("roll type: ", s.Log.ToString());
            Assert.True(s.Host.Execute("wait 1"));
        }
    }

    [Fact]
    public void MainMenuViewHiddenThenShownComesBack() {
        using (Session s = new Session(Session.OpenedToday()).AtMenu()) {
            MainMenu view = GameObject.Find("MainMenuView").GetComponent<MainMenu>();
            // Hide turns off the bubble, coin label, coin, logo and Guy together. Show brings them
            // all back within 1.5 s, with Guy ending at y -3.7 to three decimals.
            GameObject[] parts = { view.MainMenuBubble.gameObject, view.CollectedText, view.Coin, view.Logo, view.Guy };
            s.Host.Send("MainMenuView", "Hide");
            Assert.All(parts, part => Assert.False(part.activeSelf));
            s.Host.Send("MainMenuView", "Show");
            s.Host.Wait(1.5f);
            Assert.All(parts, part => Assert.True(part.activeSelf));
            Assert.Equal(-3.7f, view.Guy.transform.position.y, 3);
        }
    }

    [Fact]
    public void MenuLogoRocksSmoothlyWhateverPeriodItDraws() {
        using (Session s = new Session(Session.OpenedToday()).AtMenu()) {
            Transform logo = GameObject.Find("Logo").transform;
            // Seed 39 draws the period's offset that once left it at 0.02 s.
            UnityEngine.Random.InitState(39);
            // Rerunning Start makes the logo draw its period again under the seed.
            logo.gameObject.SendMessage("Start");
            EngineHost.Frame();
            // Maps the z angle from 0–360 into -180–180 so tilts either way compare correctly,
            // e.g. 357 becomes -3.
            float Angle() => logo.localEulerAngles.z > 180 ? logo.localEulerAngles.z - 360 : logo.localEulerAngles.z;
            float previous = Angle(), low = previous, high = previous, step = 0;
            for (int frame = 0; frame < 180; frame++) {
                EngineHost.Frame();
                step = Mathf.Max(step, Mathf.Abs(Angle() - previous));
                previous = Angle();
                low = Mathf.Min(low, previous);
                high = Mathf.Max(high, previous);
            }
            // Over 180 frames, no single frame may turn more than 1 degree, yet the swing must
            // pass both -3 and +3 degrees.
            Assert.True(step < 1f);
            Assert.True(low < -3f && high > 3f);
        }
    }

    [Theory]
    [InlineData("ru_RU.UTF-8", "ru", "РЕКОРД ", "НОВЫЙ РЕКОРД", "ПРОДОЛЖИТЬ?", "ОЧКИ")]
    [InlineData("fr_FR.UTF-8", "fr", "RECORD ", "NOUVEAU RECORD", "CONTINUER ?", "SCORE")]
    [InlineData("de_DE.UTF-8", "en", "RECORD ", "NEW RECORD", "CONTINUE?", "SCORE")]
    public void FixedTextsFollowTheLocale(string locale, string lang, string record, string newRecord, string question, string score) {
        string lcAll = Environment.GetEnvironmentVariable("LC_ALL");
        string lang0 = Environment.GetEnvironmentVariable("LANG");
        // LC_ALL overrides LANG, so it is cleared while LANG is set. The finally block restores
        // both, so later tests see the old locale. A locale without its own texts, de_DE here,
        // falls back to English.
        Environment.SetEnvironmentVariable("LC_ALL", null);
        Environment.SetEnvironmentVariable("LANG", locale);
        try {
            using (Session s = new Session(Session.OpenedToday())) {
                LocalizationManager loc = s.Scene.localization;
                Assert.Equal(lang, loc.lang);
                Assert.Equal(record, loc.record.text);
                Assert.Equal(newRecord, loc.newRecord.text);
                Assert.Equal(question, loc.continueQuestion[0].text);
                Assert.Equal(score, loc.score[0].text);
            }
        } finally {
            Environment.SetEnvironmentVariable("LC_ALL", lcAll);
            Environment.SetEnvironmentVariable("LANG", lang0);
        }
    }

    [Theory]
    [InlineData(1125, 2436, 6f, -250f, -1000f, -1500f)]
    [InlineData(1080, 1920, 5f, -313f, -969f, -1000f)]
    public void ScreenFitSetsCameraAndWhitePanel(int width, int height, float size, float start, float lose, float hide) {
        using (Session s = new Session(Session.OpenedToday(), width, height)) {
            // A 0.1 s wait lets the fit run before the camera size and white panel positions are
            // read.
            s.Host.Wait(0.1f);
            Assert.Equal(size, Camera.main.orthographicSize);
            Assert.Equal(start, s.Game.whitePanelPosStart);
            Assert.Equal(lose, s.Game.whitePanelPosLose);
            Assert.Equal(hide, s.Game.whitePanelPosHide);
        }
    }

    [Fact]
    public void VerticalMoverShiftsItsElementsDown() {
        using (Session s = new Session(Session.OpenedToday())) {
            // MoveUI, sent as a console command, lowers the banner's two offsets and the main coin
            // label's top offset by 35.
            s.Host.Execute("send UIVerticalMover MoveUI");
            RectTransform banner = (RectTransform)GameObject.Find("TelbetorBanner").transform;
            Assert.Equal(new Vector2(0, -35), banner.offsetMin);
            Assert.Equal(new Vector2(0, -35), banner.offsetMax);
            Assert.Equal(new Vector2(0, -35), ((RectTransform)s.Game.collectedMain.transform).offsetMax);
        }
    }
}
