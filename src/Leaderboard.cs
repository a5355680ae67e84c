/*
 * Opens the platform leaderboard or submits the saved best score. Both need GameServiceManager to
 * be initialized: Pressed starts initialization and alerts when it is not, and
 * PostScoreToLeaderboard does nothing then.
 */
using EasyMobile;
using UnityEngine;

public class Leaderboard : MonoBehaviour {

	public Leaderboard() {
    }

    public void Pressed() {
        if (GameServiceManager.IsInitialized()) {
            GameServiceManager.ShowLeaderboardUI();
        } else {
            GameServiceManager.Init();
            MobileNativeUI.Alert("Leaderboard is unavailable", "Player is not signed in");
        }
    }

    public void PostScoreToLeaderboard() {
        if (GameServiceManager.IsInitialized()) {
            GameServiceManager.ReportScore(SaveLoad.savedGame.bestScore, "Slashy Sushi Leaders");
        }
    }
}
