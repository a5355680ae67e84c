/*
 * Marks daily-reward slots as collected or pending for a given streak day. After a one-second
 * delay it plays the reward of the current day and shows the controller's close button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DailyRewards : MonoBehaviour {
    public List<RewardDay> rewardDays;

    public Color backPlateOnCol;
    public Color circleOnCol;
    public Color backPlateOffCol;
    public Color circleOffCol;

	// Use this for initialization
	void Start () {
		
	}

    /// <summary>
    /// Example: day = 2 with six slots turns on 0 and 1, sets 2 off and plays it, and sets 3 to 5
    /// off. A day at or past Count turns every slot on and plays nothing.
    /// </summary>
    public void SetRewardDay(int day) {
        for (int i = 0; i < rewardDays.Count; i++) {
            if (i < day) {
                rewardDays[i].SetOn();
            } else if (i == day) {
                rewardDays[i].SetOff();
                StartCoroutine(PlayReward(rewardDays[i]));
            } else if (i > day) {
                rewardDays[i].SetOff();
            }
        }
    }

    IEnumerator PlayReward(RewardDay rewDay) {
        yield return new WaitForSeconds(1);
        rewDay.PlayReward();
        FindObjectOfType<DailyRewardsController>().buttonClose.SetActive(true);
    }
}
