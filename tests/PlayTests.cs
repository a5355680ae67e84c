/*
 * Plays single rounds of each kind through a Session with taps, swipes, drags and holds, and
 * checks when a round is won or lost and what score, coins, best score, banner, tutorial flags,
 * props, peels and heads do. SetRound picks the round; as the tests read the roll back, 0 is a
 * sushi, 6 a potato, 7 a fish, 8 a carrot, 9 a toaster, and 2 and 3 are rolls of that many pieces.
 * Most wins are scored after a short delay, so tests wait a fraction of a second before reading
 * currentScore.
 */
using System;
using System.Linq;
using EasyMobile;
using UnityEngine;
using Xunit;

public class PlayTests {

    /// <summary>
    /// The caller owns and disposes the Session; without a save it uses one opened today.
    /// </summary>
    static Session Run(GameState save = null) {
        Session s = new Session(save ?? Session.OpenedToday());
        s.StartRun();
        return s;
    }

    static bool Lost(Session s) {
        // Counts an active red as a loss as well, so a loss is seen before the continue panel or
        // lose screen appears.
        return Host.IsShown(s.Game.continuePanel) || Host.IsShown(s.Game.loseScreen) || s.Game.red.gameObject.activeSelf;
    }

    [Fact]
    public void PlayStartsWithARollOfLengthOne() {
        using (Session s = Run()) {
            Assert.Equal(1, s.Game.roll.Type);
            Assert.Equal(1, s.Game.roll.Length);
            Assert.False(s.MenuShown);
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void CuttingEveryPieceWinsAndTheNextRollDrops() {
        using (Session s = Run()) {
            s.SetRound(3);
            Roll first = s.Game.roll;
            for (int i = 0; i < 3; i++) s.Host.Tap();
            Assert.Equal(0, first.Length);
            // The last cut does not score at once; the point lands within 0.25 s.
            Assert.Equal(0, s.Game.currentScore);
            s.Host.Wait(0.25f);
            Assert.Equal(1, s.Game.currentScore);
            s.Host.Wait(1f);
            // Within a further second a new roll has replaced the first and dropped below y 5.
            Assert.NotSame(first, s.Game.roll);
            Assert.True(s.Game.roll.transform.position.y < 5);
            Assert.False(Lost(s));
        }
    }

    [Fact]
    public void TapWithNothingLeftLoses() {
        using (Session s = Run()) {
            // The first roll has one piece: the first tap cuts it, and the second, with nothing
            // left and the point not yet counted, loses at 0.
            s.Host.Tap();
            s.Host.Tap();
            Assert.True(Lost(s));
            Assert.Equal(0, s.Game.currentScore);
        }
    }

    [Theory]
    [InlineData("left", -2.5f)]
    [InlineData("right", 2.5f)]
    public void SushiIsWonBySwipingEitherWay(string side, float tentacleX) {
        using (Session s = Run()) {
            s.SetRound(0);
            // A swipe scores at once, unlike a cut; after 0.15 s the tentacle on the swiped side
            // is within 1 of x ±2.5.
            s.Host.Swipe(side == "left");
            Assert.Equal(1, s.Game.currentScore);
            GameObject tentacle = side == "left" ? s.Game.tentacleLeft : s.Game.tentacleRight;
            s.Host.Wait(0.15f);
            Assert.InRange(tentacle.transform.position.x, tentacleX - 1f, tentacleX + 1f);
            s.Host.Wait(1.5f);
            Assert.False(Lost(s));
        }
    }

    [Fact]
    public void SushiIsLostByATap() {
        using (Session s = Run()) {
            s.SetRound(0);
            s.Host.Tap();
            Assert.True(Lost(s));
            Assert.Equal(0, s.Game.currentScore);
        }
    }

    [Fact]
    public void VerticalSwipeIsNoGestureAndATapOnACoinDoesNotCut() {
        using (Session s = Run()) {
            s.SetRound(0);
            Vector2 start = Camera.main.WorldToScreenPoint(s.Game.board.transform.position);
            EngineHost.PointerDown(start);
            EngineHost.Frame();
            // A drag 20 right and 300 up is neither a tap nor a horizontal swipe, so the sushi is
            // neither won nor lost.
            EngineHost.PointerMove(start + new Vector2(20, 300));
            EngineHost.Frame();
            EngineHost.PointerUp();
            s.Host.Wait(0.1f);
            Assert.Equal(0, s.Game.currentScore);
            Assert.False(Lost(s));

            s.SetRound(2);
            // A coin placed on the board at (1.8, -2) takes the tap: the two-piece roll keeps both
            // pieces until a tap elsewhere.
            GameObject coin = UnityEngine.Object.Instantiate(s.Game.CoinPrefab);
            coin.transform.position = new Vector3(1.8f, -2f, 0);
            s.Host.Tap(coin.transform.position);
            Assert.Equal(2, s.Game.roll.Length);
            s.Host.Tap();
            Assert.Equal(1, s.Game.roll.Length);
        }
    }

    [Fact]
    public void PeelingEveryFrameWinsThePotato() {
        using (Session s = Run()) {
            s.SetRound(6);
            Potato potato = s.Game.roll.potato;
            // One tap per remaining frame: with all but the last tapped there is no point yet but
            // peels show; the last scores within 0.1 s.
            int taps = potato.framesCount - potato.nextFrameIndex;
            for (int i = 0; i < taps - 1; i++) s.Host.Tap();
            Assert.Equal(0, s.Game.currentScore);
            Assert.Contains(s.Scene.game.peelsPools.SelectMany(p => p.peels1.Concat(p.peels2).Concat(p.peels3).Concat(p.peels4)), p => p.activeSelf);
            s.Host.Tap();
            s.Host.Wait(0.1f);
            Assert.Equal(1, s.Game.currentScore);
        }
    }

    /// <summary>
    /// Waits up to 3 s for the arrow's local y to meet the condition, fails the test if it never
    /// does, and taps on that frame.
    /// </summary>
    static void TapFishWhen(Session s, Func<float, bool> arrowAt) {
        GameObject arrow = s.Game.roll.fish.fishUI.arrow;
        Assert.True(s.WaitFor(() => arrowAt(arrow.transform.localPosition.y), 3));
        s.Host.Tap();
    }

    [Fact]
    public void FishHeadCutWins() {
        using (Session s = Run()) {
            s.SetRound(7);
            // An arrow between -1.6 and -1.2 cuts the head, which wins and shows a head from the
            // pool.
            TapFishWhen(s, y => y < -1.2f && y > -1.6f);
            s.Host.Wait(0.1f);
            Assert.Equal(1, s.Game.currentScore);
            Assert.Contains(UnityEngine.Object.FindObjectOfType<HeadsPool>().pool, h => h.activeSelf);
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void FishTailCutOrMissLoses(bool tail) {
        using (Session s = Run()) {
            s.SetRound(7);
            // A tap with the arrow between 0 and 2, or below -3.5, loses the fish.
            if (tail) TapFishWhen(s, y => y > 0 && y < 2);
            else TapFishWhen(s, y => y < -3.5f);
            Assert.True(Lost(s));
            Assert.Equal(0, s.Game.currentScore);
        }
    }

    [Fact]
    public void CutHeadStaysPutThroughQuickCutsOfTheNextRoll() {
        using (Session s = Run()) {
            s.SetRound(7);
            TapFishWhen(s, y => y > -2.4f && y < -1f);
            s.Host.Wait(2f);
            // Two seconds after the head cut exactly one pooled head is active; its position then
            // is taken as its rest.
            GameObject head = s.Scene.game.roll1.fish.headsPool.pool.Single(h => h.activeSelf);
            Vector3 rest = head.transform.position;
            s.SetRound(3);
            // Three quick cuts of the next roll, 0.1 s apart, must leave that head shown and
            // unmoved.
            for (int i = 0; i < 3; i++) {
                s.Host.Tap();
                s.Host.Wait(0.1f);
            }
            s.Host.Wait(1f);
            Assert.True(head.activeSelf);
            Assert.Equal(rest, head.transform.position);
        }
    }

    [Fact]
    public void GratingUpAndDownWinsTheCarrot() {
        using (Session s = Run()) {
            s.SetRound(8);
            Carrot carrot = s.Game.roll.carrot;
            float start = carrot.carrotImageTransform.position.y;
            // A first stroke downwards grates at once.
            s.Host.Drag(-300);
            Assert.True(carrot.carrotImageTransform.position.y < start - 0.2f);
            start = carrot.carrotImageTransform.position.y;
            // Each pair of strokes, 600 up then 600 down, grates further; the second pair finishes
            // the carrot, scored within 0.1 s.
            s.Host.Drag(600, -600);
            Assert.True(carrot.carrotImageTransform.position.y < start - 0.5f);
            Assert.Equal(0, s.Game.currentScore);
            s.Host.Drag(600, -600);
            s.Host.Wait(0.1f);
            Assert.True(carrot.isCarrotFinished);
            Assert.Equal(1, s.Game.currentScore);
        }
    }

    /// <summary>
    /// Save with the toaster tutorial already done, so the toaster can be lost.
    /// </summary>
    static GameState NoToasterTutorial() {
        GameState save = Session.OpenedToday();
        save.toasterTutorial = false;
        return save;
    }

    [Fact]
    public void ReleasingTheToasterInsideTheZoneWins() {
        using (Session s = Run(NoToasterTutorial())) {
            s.SetRound(9);
            // A hold of 1 - percent seconds is what the test expects to release inside the zone.
            s.Host.Hold(1 - s.Game.roll.toaster.percent);
            s.Host.Wait(0.3f);
            Assert.Equal(1, s.Game.currentScore);
            Assert.False(Lost(s));
        }
    }

    [Theory]
    [InlineData(0.1f)]
    [InlineData(1.5f)]
    public void ReleasingTheToasterBeforeOrPastTheZoneLoses(float seconds) {
        using (Session s = Run(NoToasterTutorial())) {
            // A zone that ends at a full bar cannot be overshot; fix the draw to one that can.
            UnityEngine.Random.InitState(3);
            s.SetRound(9);
            Assert.InRange(s.Game.roll.toaster.percent, 0.15f, 0.6f);
            s.Host.Hold(seconds);
            Assert.True(Lost(s));
            Assert.Equal(0, s.Game.currentScore);
        }
    }

    [Fact]
    public void ToasterLostByTheTimerTakesNoMoreInput() {
        using (Session s = Run(NoToasterTutorial())) {
            // A run at its best score always gets the continue offer.
            s.WinRound();
            s.SetRound(9);
            Assert.True(s.WaitFor(() => Host.IsShown(s.Game.continuePanel), 5));
            // With the continue panel up, neither a hold that would hit the zone nor one past it
            // changes anything: score stays 1 and no lose screen.
            s.Host.Hold(1 - s.Game.roll.toaster.percent);
            s.Host.Hold(1.5f);
            s.Host.Wait(0.3f);
            Assert.Equal(1, s.Game.currentScore);
            Assert.False(Host.IsShown(s.Game.loseScreen));
        }
    }

    [Fact]
    public void TutorialToasterFillsSlowerAndCannotBeLost() {
        using (Session s = Run()) {
            s.SetRound(9);
            Toaster toaster = s.Game.roll.toaster;
            // The tutorial bar fills about a third per second (0.2 after 0.6 s), so the full 3 s
            // of holding completes it and wins.
            s.Host.Hold(0.6f);
            Assert.InRange(toaster.barGreenTutorial.fillAmount, 0.18f, 0.22f);
            Assert.False(Lost(s));
            s.Host.Hold(2.4f);
            s.Host.Wait(0.3f);
            Assert.False(Lost(s));
            Assert.Equal(1, s.Game.currentScore);
        }
    }

    [Fact]
    public void RoundNotFinishedInTimeIsLostWhileClockAndPanelMove() {
        using (Session s = Run()) {
            float panelY = s.Game.whitePanel.anchoredPosition.y;
            Vector3 arrow = s.Game.clock.GetComponent<Clock>().arrow.up;
            // Within the first second the white panel slides down and the clock hand turns; by 3.6
            // s the round is lost.
            s.Host.Wait(1f);
            Assert.True(s.Game.whitePanel.anchoredPosition.y < panelY);
            Assert.NotEqual(arrow, s.Game.clock.GetComponent<Clock>().arrow.up);
            Assert.False(Lost(s));
            s.Host.Wait(2.6f);
            Assert.True(Lost(s));
        }
    }

    [Fact]
    public void WinningTheFirstRoundClearsItsHintForGood() {
        using (Session s = Run()) {
            Assert.True(s.Scene.tutorial.tapAnimation.activeSelf);
            s.WinRound();
            // The roll hint is cleared in the saved game at once while other flags keep
            // tutorialActive on; quitting and starting again shows the flag was written.
            Assert.False(SaveLoad.savedGame.rollTutorial);
            Assert.True(s.Scene.tutorial.tutorialActive);
            s.Host.Quit();
            s.Start();
            Assert.False(SaveLoad.savedGame.rollTutorial);
        }
    }

    [Fact]
    public void TutorialActiveEndsWithTheLastOfItsFlags() {
        GameState save = Session.OpenedToday();
        save.sushiTutorial = save.potatoTutorial = save.fishTutorial = false;
        using (Session s = Run(save)) {
            Assert.True(s.Scene.tutorial.tutorialActive);
            // With the sushi, potato and fish flags already off, the first win's clearing of the
            // roll hint turns tutorialActive off.
            s.WinRound();
            Assert.False(s.Scene.tutorial.tutorialActive);
        }
    }

    static GameObject LyingCoin() {
        // First object in the scene with a Coin component, or null when none is lying there.
        return UnityEngine.Object.FindObjectsOfType<Coin>().Select(c => c.gameObject).FirstOrDefault();
    }

    [Fact]
    public void CoinDropsAfterTwoOrThreeWinsAndATapCollectsIt() {
        using (Session s = Run()) {
            s.WinRound();
            s.WinRound();
            // A coin drops after the second or the third win, so one more win covers the later
            // case.
            if (LyingCoin() == null) s.WinRound();
            GameObject coin = LyingCoin();
            Assert.NotNull(coin);
            s.Host.Tap(coin.transform.position);
            // A tap on the coin collects it within 0.2 s and all three coin counters show 1.
            s.Host.Wait(0.2f);
            Assert.False(coin.activeSelf);
            Assert.Equal(1, s.Game.collected);
            Assert.Equal("1", s.Game.collectedMain.text);
            Assert.Equal("1", s.Game.collectedLose.text);
            Assert.Equal("1", s.Game.collectedShop.text);
        }
    }

    [Fact]
    public void CoinsLeftLyingAreCollectedEveryTenSeconds() {
        using (Session s = Run()) {
            s.WinRound();
            s.WinRound();
            s.WinRound();
            Assert.NotNull(LyingCoin());
            // The run times out into the continue offer; play time goes on.
            s.Host.Wait(6.5f);
            Assert.Null(LyingCoin());
            Assert.True(s.Game.collected >= 1);
        }
    }

    [Fact]
    public void BeatingTheBestShowsTheBannerOnceAndPostsTheScore() {
        GameState save = Session.OpenedToday();
        save.bestScore = 3;
        using (Session s = Run(save)) {
            // The first press signs in (see SettingsTests), so the new best can be posted.
            s.Host.Press("LeaderboardButton");
            for (int i = 0; i < 3; i++) s.WinRound();
            // Three wins only tie the best of 3, and the banner figure stays above y 8.
            Assert.Equal(3, s.Game.bestScore);
            Assert.True(s.Game.newRecord.guy.transform.position.y > 8);
            s.WinRound();
            Assert.Equal(4, s.Game.bestScore);
            Assert.Equal("4", s.Game.bestScoreText.text);
            Assert.Equal(4, SaveLoad.savedGame.bestScore);
            Assert.Equal(4, GameServiceManager.BestScores.Values.Single());
            // The fourth win beats it: best 4 is shown, saved and posted, and the banner comes
            // down below y 5.
            Assert.True(s.Game.newRecord.guy.transform.position.y < 5);
            for (int i = 0; i < 4; i++) s.WinRound();
            Assert.Equal(8, s.Game.bestScore);
            // Later new bests in the same run do not bring the banner back.
            Assert.True(s.Game.newRecord.guy.transform.position.y > 8);
        }
    }

    [Fact]
    public void EachCutShakesThePropsAndALossShakesHarder() {
        using (Session s = Run()) {
            s.SetRound(3);
            // The mushroom is already tweening as the round starts; after one cut and a second's
            // rest it sits at y -3.9 and the onion at -3.7.
            Assert.True(LeanTween.isTweening(s.Game.mushroomRight));
            s.Host.Tap();
            s.Host.Wait(1f);
            Assert.Equal(-3.9f, s.Game.mushroomRight.transform.position.y, 3);
            Assert.Equal(-3.7f, s.Game.onion.transform.position.y, 3);

            GameObject[] props = { s.Game.knife, s.Game.onion, s.Game.chopstickLeft, s.Game.chopstickRight,
                s.Game.chopstickPodium, s.Game.mushroomLeft, s.Game.mushroomRight };
            Vector3[] rest = props.Select(p => p.transform.localPosition).ToArray();
            // Largest distance of any prop from the local position recorded above.
            float Farthest() => props.Select((p, i) => (p.transform.localPosition - rest[i]).magnitude).Max();
            s.Host.Tap();
            s.Host.Wait(0.1f);
            // A cut (magnitude 0.18) moves a prop at most 0.18 * 0.71 off its rest.
            Assert.InRange(Farthest(), 0.001f, 0.15f);
            s.Host.Wait(0.5f);
            Assert.Equal(0f, Farthest());

            s.Game.Lose();
            float farthest = 0f;
            // 36 frames are 0.6 s at the Time stub's 1/60 s; the largest offset over them must
            // pass 0.15, above any cut, and the knife is left turned.
            for (int frame = 0; frame < 36; frame++) {
                EngineHost.Frame();
                farthest = Mathf.Max(farthest, Farthest());
            }
            Assert.True(farthest > 0.15f);
            Assert.NotEqual(0f, s.Game.knife.transform.eulerAngles.z);
            Assert.Equal(0f, Farthest());
        }
    }

    [Fact]
    public void PeelsOffTheBoardAreHiddenAtTheNextCut() {
        using (Session s = Run()) {
            s.SetRound(6);
            PeelsPool pool = s.Game.roll.potato.potatoFrames[0].peelsPool;
            s.Host.Tap();
            s.Host.Wait(0.5f);
            var thrown = pool.peels1.Concat(pool.peels2).Concat(pool.peels3).Concat(pool.peels4).Where(p => p.activeSelf).ToList();
            Assert.NotEmpty(thrown);
            // Half a second after the first cut every shown peel lies beyond |x| 1.6, off the
            // board.
            Assert.All(thrown, p => Assert.True(Mathf.Abs(p.transform.position.x) > 1.6f));
            // The next cut hides them at once, with no wait.
            s.Host.Tap();
            Assert.All(thrown, p => Assert.False(p.activeSelf));
        }
    }
}
