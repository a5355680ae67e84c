using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// One run of the player in its own save folder, with everything printed captured in Log.
/// </summary>
public sealed class Session : IDisposable {
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
    public readonly StringWriter Log = new StringWriter();
    public Host Host;
    readonly TextWriter console = Console.Out;

    public Session(GameState save = null, int width = 1080, int height = 1920, bool online = true) {
        Directory.CreateDirectory(Folder);
        Console.SetOut(Log);
        if (save != null) WriteSave(save);
        Start(width, height, online);
    }

    /// <summary>
    /// A save opened today, so no daily reward panel shows at start.
    /// </summary>
    public static GameState OpenedToday() {
        GameState save = new GameState();
        save.lastOpenedDate = DateTime.Now.Date;
        return save;
    }

    public void WriteSave(GameState save) {
        EngineHost.PersistentDataPath = Folder;
        SaveLoad.savedGame = save;
        SaveLoad.Save();
    }

    public void Start(int width = 1080, int height = 1920, bool online = true) {
        Host = new Host(Folder, width, height, online, Log);
    }

    public Game Game => Host.Game;
    public Scene Scene => Host.scene;
    public string State => Host.State();

    /// <summary>
    /// Runs frames until the condition holds, for at most the given seconds of frames.
    /// </summary>
    public bool WaitFor(Func<bool> condition, float seconds = 10f) {
        for (int frame = 0; frame < seconds * 60; frame++) {
            if (condition()) return true;
            EngineHost.Frame();
        }
        return condition();
    }

    public bool MenuShown => Host.IsShown(Game.mainMenu);

    /// <summary>
    /// Waits until the main menu is open and both calls that open it have finished.
    /// </summary>
    public Session AtMenu() {
        if (!WaitFor(() => MenuShown, 6)) throw new InvalidOperationException("the main menu did not open");
        // Online, the failed promotion and the delayed call each open the menu; let both finish.
        Host.Wait(1.5f);
        return this;
    }

    /// <summary>
    /// Wins the round in place as a one-piece roll and waits for the next one to land.
    /// </summary>
    public void WinRound() {
        SetRound(1);
        Host.Tap();
        Host.Wait(1f);
    }

    /// <summary>
    /// Loses the round at once with a wrong slice, declines a continue offer, and waits for the
    /// lose screen.
    /// </summary>
    public void LoseRun() {
        SetRound(1);
        Host.Tap();
        Host.Tap();
        Host.Wait(0.3f);
        if (Host.IsShown(Game.continuePanel)) Host.Press("ContinueNoButton");
        if (!WaitFor(() => Host.IsShown(Game.loseScreen), 3)) throw new InvalidOperationException("the lose screen did not open");
    }

    /// <summary>
    /// The number of printed lines that contain the text.
    /// </summary>
    public int Count(string text) {
        return Log.ToString().Split('\n').Count(line => line.Contains(text));
    }

    /// <summary>
    /// From the main menu, presses play and waits until the first roll has landed.
    /// </summary>
    public void StartRun() {
        AtMenu();
        Host.Press("PlayButton");
        Host.Wait(2f);
    }

    /// <summary>
    /// Sets the kind of the round in place through Roll.Type, starting the fish arrow as
    /// Game.ChooseAndPlaceChallenge does.
    /// </summary>
    public void SetRound(int type) {
        Game.roll.Type = type;
        if (type == 7) {
            Game.roll.fish.fishUI.transform.position = Game.roll.transform.position + Vector3.right * 0.9f;
            Game.roll.fish.fishUI.Play();
        }
        EngineHost.Frame();
    }

    public void Dispose() {
        Console.SetOut(console);
        EngineHost.Reset();
        SaveLoad.ResetSave();
        if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
    }
}
