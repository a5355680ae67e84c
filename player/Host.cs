using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What Unity's player does for the game: loads the scene, runs frames and feeds the pointer, and
/// takes the typed commands listed in the README.
/// </summary>
public class Host {
    public readonly Scene scene;
    readonly TextWriter output;

    public Host(string saveFolder, int width = 1080, int height = 1920, bool online = true, TextWriter output = null, bool resetSave = false) {
        this.output = output ?? Console.Out;
        EngineHost.PersistentDataPath = saveFolder;
        EngineHost.ScreenWidth = width;
        EngineHost.ScreenHeight = height;
        EngineHost.InternetReachable = online;
        EngineHost.Reset();
        SaveLoad.ResetSave();
        scene = Scene.Build();
        scene.game.isResetSave = resetSave;
        EngineHost.LoadScene();
    }

    public Game Game => scene.game;

    /// <summary>
    /// Runs one command line; returns false on quit.
    /// </summary>
    public bool Execute(string line) {
        int hash = line.IndexOf('#');
        if (hash >= 0) line = line.Substring(0, hash);
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        try {
            switch (words[0]) {
                case "wait": Wait(Number(words[1])); break;
                case "press": Press(words[1]); break;
                case "tap":
                    if (words.Length >= 3) Tap(new Vector2(Number(words[1]), Number(words[2])));
                    else Tap();
                    break;
                case "swipe": Swipe(words[1] == "left"); break;
                case "hold": Hold(Number(words[1])); break;
                case "drag": Drag(words.Skip(1).Select(Number).ToArray()); break;
                case "send": Send(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null); break;
                case "state": output.Write(State()); break;
                case "quit": Quit(); return false;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        } catch (IndexOutOfRangeException) {
            output.WriteLine("missing argument: " + line.Trim());
        } catch (FormatException) {
            output.WriteLine("not a number: " + line.Trim());
        }
        return true;
    }

    static float Number(string word) {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    public void Wait(float seconds) {
        EngineHost.Run(seconds);
    }

    /// <summary>
    /// Clicks the button on the active object through the EventSystem, then runs a frame.
    /// </summary>
    public bool Press(string name) {
        GameObject target = GameObject.Find(name);
        bool clicked = false;
        if (target == null) {
            output.WriteLine("press: no active object " + name);
        } else {
            clicked = EngineHost.Click(target);
            if (!clicked) output.WriteLine("press: " + name + " is blocked");
        }
        EngineHost.Frame();
        return clicked;
    }

    Vector2 BoardPoint() {
        return Game.board.transform.position;
    }

    static Vector2 ToScreen(Vector2 world) {
        return Camera.main.WorldToScreenPoint(new Vector3(world.x, world.y, 0));
    }

    public void Tap() {
        Tap(BoardPoint());
    }

    public void Tap(Vector2 world) {
        EngineHost.PointerDown(ToScreen(world));
        EngineHost.Frame();
        EngineHost.PointerUp();
        EngineHost.Frame();
    }

    public void Swipe(bool left) {
        Vector2 start = ToScreen(BoardPoint());
        EngineHost.PointerDown(start);
        for (int i = 1; i <= 6; i++) {
            EngineHost.Frame();
            EngineHost.PointerMove(start + new Vector2((left ? -300f : 300f) * i / 6f, 0));
        }
        EngineHost.PointerUp();
        EngineHost.Frame();
        EngineHost.Frame();
    }

    public void Hold(float seconds) {
        EngineHost.PointerDown(ToScreen(BoardPoint()));
        EngineHost.Run(seconds);
        EngineHost.PointerUp();
        EngineHost.Frame();
    }

    public void Drag(params float[] legs) {
        Vector2 point = ToScreen(BoardPoint());
        EngineHost.PointerDown(point);
        EngineHost.Frame();
        foreach (float dy in legs) {
            for (int i = 0; i < 12; i++) {
                point += new Vector2(0, dy / 12f);
                EngineHost.PointerMove(point);
                EngineHost.Frame();
            }
        }
        EngineHost.PointerUp();
        EngineHost.Frame();
    }

    /// <summary>
    /// Methods that only a completed purchase may call: they remove the ads.
    /// </summary>
    static readonly string[] paidOnly = { "RemoveAds", "PurchaseCompletedHandler", "RestoreCompletedHandler" };

    public void Send(string name, string method, string argument = null) {
        if (paidOnly.Contains(method)) {
            output.WriteLine("send: " + method + " is left to a completed purchase");
            return;
        }
        GameObject target = GameObject.Find(name);
        if (target == null) {
            output.WriteLine("send: no active object " + name);
            return;
        }
        if (argument == null) {
            target.SendMessage(method);
        } else if (int.TryParse(argument, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) {
            target.SendMessage(method, i);
        } else if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) {
            target.SendMessage(method, f);
        } else {
            target.SendMessage(method, argument);
        }
        EngineHost.Frame();
    }

    /// <summary>
    /// The application pauses and quits, so the game saves.
    /// </summary>
    public void Quit() {
        EngineHost.Quit();
    }

    // ---- state ----

    /// <summary>
    /// A panel is shown when it is active and its first element sits nearer its placed position
    /// than its hidden start.
    /// </summary>
    public static bool IsShown(MovableUIParent panel) {
        if (panel == null || !panel.gameObject.activeInHierarchy || panel.elements.Count == 0) return false;
        MovableUI element = panel.elements[0];
        if (!element.gameObject.activeInHierarchy) return false;
        Vector3 at = ((RectTransform)element.transform).anchoredPosition;
        return (at - element.targetPosition).magnitude < (at - element.startPosition).magnitude;
    }

    public string State() {
        Game game = Game;
        GameState save = SaveLoad.savedGame;
        List<string> lines = new List<string>();
        void Line(string key, object value) => lines.Add(key + ": " + value);

        Line("score", game.currentScore);
        Line("best", game.bestScore);
        Line("coins", game.collected);
        // Before Game.Awake picks the first roll (or when it stopped at a refused save) it is roll1.
        Roll roll = game.roll ?? game.roll1;
        Line("roll type", roll.Type);
        Line("round", Round(roll));
        List<string> panels = new List<string>();
        if (IsShown(game.mainMenu)) panels.Add("main menu");
        if (IsShown(scene.dailyRewardsPanel)) panels.Add("daily rewards");
        if (IsShown(game.continuePanel)) panels.Add("continue");
        if (IsShown(game.loseScreen)) panels.Add("lose screen");
        if (IsShown(game.shopScreen)) panels.Add("shop");
        if (game.gachaScreen.gameObject.activeInHierarchy) panels.Add("prize machine");
        if (scene.gachaPanel.giftBox.activeInHierarchy) panels.Add("gift box");
        Line("panels", string.Join(", ", panels));
        BigButtonManager big = scene.bigButtons;
        Line("big buttons", string.Join(", ", new[] { big.gatchaButton, big.videoButton, big.giftButton, big.rightReplayButton, big.centerReplayButton }
            .Where(b => b.activeSelf).Select(b => b.name)));
        List<string> coins = new List<string>();
        foreach (GameObject coin in UnityEngine.Object.FindObjectsOfType<Coin>().Select(c => c.gameObject)) {
            coins.Add(string.Format(CultureInfo.InvariantCulture, "({0:0.##} {1:0.##})", coin.transform.position.x, coin.transform.position.y));
        }
        Line("coins on board", string.Join(" ", coins));
        Line("hand style", save.handStyle + " [" + string.Join(",", save.handsStatuses) + "]");
        Line("roll style", save.rollStyle + " [" + string.Join(",", save.rollsStatuses) + "]");
        List<string> tutorials = new List<string>();
        if (save.rollTutorial) tutorials.Add("roll");
        if (save.sushiTutorial) tutorials.Add("sushi");
        if (save.potatoTutorial) tutorials.Add("potato");
        if (save.fishTutorial) tutorials.Add("fish");
        if (save.carrotTutorial) tutorials.Add("carrot");
        if (save.toasterTutorial) tutorials.Add("toaster");
        Line("tutorials", string.Join(", ", tutorials));
        Line("days in row", save.daysInRow);
        Line("sound", save.soundOn ? "on" : "off");
        Line("vibration", save.vibroOn ? "on" : "off");
        Line("no ads", save.isNoAds == 1 ? "yes" : "no");
        Line("score text", game.lastScoreText.text);
        Line("best text", game.bestScoreText.text);
        Line("coin texts", game.collectedMain.text + " / " + game.collectedLose.text + " / " + game.collectedShop.text);
        LocalizationManager loc = scene.localization;
        Line("localized", loc.lang + ": " + loc.record.text + " | " + loc.newRecord.text + " | "
            + string.Join(" | ", loc.continueQuestion.Select(t => t.text)) + " | " + loc.score[0].text);
        return string.Join(Environment.NewLine, lines) + Environment.NewLine;
    }

    static string Round(Roll roll) {
        switch (roll.Type) {
            case 6: return "potato frame " + roll.potato.nextFrameIndex + " of " + roll.potato.framesCount;
            case 7: return string.Format(CultureInfo.InvariantCulture, "fish arrow y {0:0.##} (head between -2.7 and -0.7)",
                roll.fish.fishUI.arrow.transform.localPosition.y);
            case 8: return string.Format(CultureInfo.InvariantCulture, "food y {0:0.##}, finish at {1:0.##}",
                roll.carrot.carrotImageTransform.position.y, roll.carrot.y_finish.position.y);
            case 9:
                Image bar = roll.toaster.barGreenCommon.gameObject.activeSelf ? roll.toaster.barGreenCommon : roll.toaster.barGreenTutorial;
                return string.Format(CultureInfo.InvariantCulture, "toaster fill {0:0.##}, zone {1:0.##} to {2:0.##}",
                    bar.fillAmount, 1 - roll.toaster.percent - 0.1f, 1 - roll.toaster.percent + 0.1f);
            case 0: return "sushi";
            default: return "roll pieces left " + roll.Length;
        }
    }
}
