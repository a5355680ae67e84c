/*
 * Plays the game's sounds by a string key passed to PlaySound. The music tracks are switched
 * against each other, so menu, gameplay and lose music are stopped or paused as another starts.
 * Most effects play on their own source. Chop, coin and potato effects rotate through lists of
 * sources, so repeated calls can overlap instead of restarting one source. A key with no matching
 * case does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public AudioSource menuTrackSource, buttonSource, gameplayTrackSource, loseSource, loseTrackSource, restartSource, shopItemSource, buyingSource,
    swooshIn, swooshOut, toasterPush, toasterLamp, toasterFinishedLose, toasterFinishedWin, toasterFinishedLoseR2, toasterFinishedWinR2, 
    toasterHold, gift;
    public List<AudioSource> chops, coins, potatos, carrotChops;
    /// <summary>
    /// Rotating indices into chops, coins and potatos. Each is wrapped back to 0 before use rather
    /// than after, so it always points inside the list when read.
    /// </summary>
    int nextChop, nextCoin, nextPotato;

    /// <summary>
    /// Volume is zeroed rather than the source stopped, so the track keeps its position and
    /// UnmuteMenuTrack brings it back mid-play.
    /// </summary>
    public void MuteMenuTrack()
    {
        menuTrackSource.volume = 0f;
    }

    public void UnmuteMenuTrack()
    {
        menuTrackSource.volume = 1f;
    }

    public void PlaySound(string name)
    {
        switch (name)
        {
            case "menu":
                gameplayTrackSource.Stop();
                loseTrackSource.Stop();

                // The menu track is started only when it isn't already playing, so asking for
                // "menu" again doesn't restart the music from the beginning.
                if (!menuTrackSource.isPlaying)
                    menuTrackSource.Play();

                break;
            case "gameplay":
                menuTrackSource.Stop();
                loseTrackSource.Pause();
                gameplayTrackSource.Play();
                break;
            case "lose":
                // On a loss the gameplay track is paused, and the lose effect and the lose track
                // start together.
                gameplayTrackSource.Pause();

                loseSource.Play();
                loseTrackSource.Play();
                break;
            case "restart":
                restartSource.Play();
                break;
            case "chop":
                // With three chop sources, successive calls play 0, 1, 2, 0, 1 and so on.
                if (nextChop >= chops.Count)
                    nextChop = 0;
                chops[nextChop].Play();
                nextChop++;
                break;
            case "carrotChop":
                // The int overload of Random.Range excludes its upper bound, so the index runs
                // from 0 to Count - 1.
                carrotChops[Random.Range(0, carrotChops.Count)].Play();
                break;
            case "chopFish":
                // Picks a random source from the same chops list without moving nextChop, so it
                // doesn't disturb the rotation used by "chop".
                chops[Random.Range(0, chops.Count)].Play();
                break;
            case "coin":
                if (nextCoin >= coins.Count)
                    nextCoin = 0;
                coins[nextCoin].Play();
                nextCoin++;
                break;
            case "potato":
                if (nextPotato >= potatos.Count)
                    nextPotato = 0;
                potatos[nextPotato].Play();
                nextPotato++;
                break;
            case "shopItem":
                shopItemSource.Play();
                break;
            case "buying":
                buyingSource.Play();
                break;
            case "swooshIn":
                swooshIn.Play();
                break;
            case "swooshOut":
                swooshOut.Play();
                break;
            case "toasterPush":
                toasterPush.Play();
                break;
            case "toasterLamp":
                toasterLamp.Play();
                break;
            case "toasterFinishedLose1":
                toasterFinishedLose.Play();
                break;
            case "toasterFinishedWin1":
                toasterFinishedWin.Play();
                break;
            case "toasterFinishedLose2":
                toasterFinishedLoseR2.Play();
                break;
            case "toasterFinishedWin2":
                toasterFinishedWinR2.Play();
                break;
            case "toasterHold":
                toasterHold.Play();
                break;
            case "gift":
                // Stops the menu track and pauses the lose track as "gameplay" does, but plays the
                // gift sound instead of gameplay music.
                menuTrackSource.Stop();
                loseTrackSource.Pause();
                gift.Play();
                break;
        }
    }

    static Dictionary<string, int> pv;

    /// <summary>
    /// Only "toasterHold" is handled; any other name is ignored.
    /// </summary>
    public void StopSound(string name)
    {
        if (name == "toasterHold")
            toasterHold.Stop();
    }
}
