/*
 * Drives whole runs through a Session and checks what follows a lost round: the continue offer and
 * its video path, the lose screen's scores and replay, which big button each lose screen shows,
 * and when an interstitial, the square promotion and a rating request come, counted from log
 * lines. Each test starts from a save opened today, loses by waiting out the round clock or
 * through LoseRun, and disposes the Session at the end. Replay is the step between runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoseTests {

    /// <summary>
    /// Presses whichever replay button the lose screen shows (the right one stands in whenever the
    /// big button is something else, as BigButtonFollowsTheRunCount checks), then waits 2 s for the
    /// new run to begin.
    /// </summary>
    static void Replay(Session s) {
        string button = s.Scene.bigButtons.centerReplayButton.activeSelf ? "CenterReplayButton" : "ReplayButton";
        Assert.True(s.Host.Press(button));
        s.Host.Wait(2f);
    }

    [Fact]
    public void LosingNearTheBestOffersAContinueOnceAndNoEndsTheRun() {
        using (Session s = new Session(Session.OpenedToday())) {
            s.StartRun();
            s.WinRound();
            // The 4.5 s let the next round's clock run out (PlayTests sees a round lost by 3.6 s),
            // so the loss comes from the timer.
            s.Host.Wait(4.5f);
            Assert.True(Host.IsShown(s.Game.continuePanel));
            Assert.False(Host.IsShown(s.Game.loseScreen));
            s.Host.Press("ContinueNoButton");
            Assert.True(s.WaitFor(() => Host.IsShown(s.Game.loseScreen), 2));
            Assert.False(Host.IsShown(s.Game.continuePanel));
            Assert.Equal(1, s.Game.playCountFromStart);
        }
    }

    [Fact]
    public void ContinueByVideoFreezesPlayThenGoesOnWithTheScore() {
        using (Session s = new Session(Session.OpenedToday())) {
            s.StartRun();
            s.WinRound();
            s.Host.Wait(4.5f);
            Assert.True(s.Host.Press("ContinueVideoButton"));
            // While the video plays the game is frozen: time scale 0, no UI input (so the No
            // button cannot be pressed) and audio paused.
            Assert.Equal(0f, Time.timeScale);
            Assert.False(s.Scene.eventSystem.activeSelf);
            Assert.True(AudioListener.pause);
            Assert.False(s.Host.Press("ContinueNoButton"));
            s.Host.Wait(1.1f);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(s.Scene.eventSystem.activeSelf);
            Assert.False(AudioListener.pause);
            s.Host.Wait(2f);
            Assert.False(Host.IsShown(s.Game.continuePanel));
            // The score of 1 from before the loss is kept, and the next win adds to it.
            Assert.Equal(1, s.Game.currentScore);
            s.WinRound();
            Assert.Equal(2, s.Game.currentScore);
            // A second loss in the same run ends it without an offer.
            s.Host.Wait(4.5f);
            Assert.False(Host.IsShown(s.Game.continuePanel));
            Assert.True(Host.IsShown(s.Game.loseScreen));
        }
    }

    [Fact]
    public void LoseScreenShowsScoresAndReplayStartsANewRun() {
        GameState save = Session.OpenedToday();
        save.bestScore = 9;
        save.collected = 42;
        using (Session s = new Session(save)) {
            s.StartRun();
            s.WinRound();
            s.WinRound();
            s.LoseRun();
            // Last score shows the run's 2 wins, while best stays at the saved 9 because 2 does
            // not beat it.
            Assert.Equal("2", s.Game.lastScoreText.text);
            Assert.Equal("9", s.Game.bestScoreText.text);
            Assert.Equal(s.Game.collected.ToString(), s.Game.collectedLose.text);
            Button replay = s.Scene.bigButtons.centerReplayButton.GetComponent<Button>();
            Assert.True(replay.interactable);
            // The replay button stops being interactable on press, so it cannot be pressed twice
            // during the 2 s transition.
            s.Host.Press("CenterReplayButton");
            Assert.False(replay.interactable);
            s.Host.Wait(2f);
            Assert.False(Host.IsShown(s.Game.loseScreen));
            Assert.Equal(0, s.Game.currentScore);
            Assert.Equal(1, s.Game.roll.Type);
            s.LoseRun();
            // On this second loss the big button is no longer the centre replay, so the right
            // replay button is offered instead.
            Assert.True(s.Scene.bigButtons.rightReplayButton.GetComponent<Button>().interactable);
            s.Host.Press("HomeButton");
            Assert.True(s.WaitFor(() => s.MenuShown, 3));
            Assert.False(Host.IsShown(s.Game.loseScreen));
        }
    }

    [Theory]
    [InlineData(0, "CenterReplayButton", "GiftButton", "VideoButton", "GiftButton")]
    [InlineData(500, "GachaButton", "GiftButton", "VideoButton", "GiftButton")]
    public void BigButtonFollowsTheRunCount(int coins, string run1, string run2, string run3, string run4) {
        GameState save = Session.OpenedToday();
        save.collected = coins;
        using (Session s = new Session(save)) {
            s.StartRun();
            string[] expected = { run1, run2, run3, run4 };
            // Four losses in a row: with 0 coins the first shows the centre replay, with 500 coins
            // the gacha button, and runs 2 to 4 show gift, video, gift either way.
            for (int run = 0; run < 4; run++) {
                if (run > 0) Replay(s);
                s.LoseRun();
                BigButtonManager big = s.Scene.bigButtons;
                GameObject[] buttons = { big.gatchaButton, big.videoButton, big.giftButton, big.centerReplayButton };
                Assert.Equal(new[] { expected[run] }, buttons.Where(b => b.activeSelf).Select(b => b.name));
                Assert.Equal(expected[run] != "CenterReplayButton", big.rightReplayButton.activeSelf);
            }
        }
    }

    [Fact]
    public void InterstitialAfterFourRunsAndSquarePromotionOnTheFifth() {
        using (Session s = new Session(Session.OpenedToday())) {
            s.StartRun();
            for (int run = 1; run <= 5; run++) {
                if (run > 1) Replay(s);
                s.LoseRun();
                // Counts are totals for the session: one interstitial from the fourth loss on,
                // none added on the fifth, and the square promotion first on the fifth.
                Assert.Equal(run >= 4 ? 1 : 0, s.Count("[ads] interstitial shown"));
                Assert.Equal(run >= 5 ? 1 : 0, s.Count("[promo] square shown"));
            }
        }
    }

    [Fact]
    public void CompletedRewardedVideoCountsAsTheLastInterstitial() {
        using (Session s = new Session(Session.OpenedToday())) {
            s.StartRun();
            for (int run = 1; run <= 4; run++) {
                if (run > 1) Replay(s);
                s.LoseRun();
                // On the third lose screen the video leads to the gift, whose play button starts a
                // run; that completed video is why the fourth loss shows no interstitial.
                if (run == 3) {
                    s.Host.Press("VideoButton");
                    s.Host.Wait(3f);
                    s.Host.Press("GiftPlayButton");
                    s.Host.Wait(2f);
                    Assert.False(Host.IsShown(s.Game.loseScreen));
                }
            }
            Assert.Equal(1, s.Count("[ads] rewarded video completed"));
            Assert.Equal(0, s.Count("[ads] interstitial shown"));
        }
    }

    [Fact]
    public void NoInterstitialOrPromotionWithAdsRemoved() {
        GameState save = Session.OpenedToday();
        save.isNoAds = 1;
        using (Session s = new Session(save)) {
            s.StartRun();
            for (int run = 1; run <= 5; run++) {
                if (run > 1) Replay(s);
                s.LoseRun();
            }
            Assert.Equal(0, s.Count("[ads] interstitial shown"));
            Assert.Equal(0, s.Count("[promo] square shown"));
        }
    }

    [Theory]
    [InlineData(41, 0, 1)]
    [InlineData(41, 5, 0)]
    [InlineData(39, 0, 0)]
    public void RatingIsAskedAfterFortyRunsOnABestScore(int playCount, int best, int requests) {
        // playCount 41 with best 0 asks once, as a score of 0 ties that best; a best of 5 the run
        // cannot reach blocks it, and 39 runs are too few.
        GameState save = Session.OpenedToday();
        save.playCount = playCount;
        save.bestScore = best;
        using (Session s = new Session(save)) {
            s.StartRun();
            s.LoseRun();
            Assert.Equal(requests, s.Count("[rating]"));
        }
    }
}
