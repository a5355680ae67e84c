/*
 * Holds the player's saved progress and settings as one serializable object, which SaveLoad writes
 * and reads whole with BinaryFormatter. The constructor supplies first-run defaults: style
 * selections, scores, audio and tutorial flags, and the per-item status arrays that Shop and
 * ShopItem read by index.
 */
using System;
using UnityEngine;
/// <summary>
/// BinaryFormatter requires [Serializable]; without it Save throws.
/// </summary>
[Serializable]
public class GameState
{
	public bool rollTutorial = true;
	public bool sushiTutorial = true;
	public bool fishTutorial = true;
	public bool potatoTutorial = true;
	public bool carrotTutorial = true;
	public bool toasterTutorial = true;

	public int rollStyle;
	public int handStyle;

	public int lastScore;
	public int bestScore;

	/// <summary>
	/// The constructor replaces both arrays with 21-entry arrays, so these initial sizes are not
	/// what a new object holds.
	/// </summary>
	public int[] rollsStatuses = new int[15];
	public int[] handsStatuses = new int[14];

	public int collected;

	public int playCount;

	public int giftsRecieved;

	public bool vibroOn;

	public bool soundOn;

	public int isNoAds;

	public bool rated;

	public DateTime lastOpenedDate;

	public int daysInRow;

	public long timeStamp;

	public long periodMultTime;

	public string periodName;

	public GameState()
	{

		// rollStyle 1 matches the 2 written into rollsStatuses[1] below, because Choose keeps
		// status 2 at the index of the current style.
		this.rollStyle = 1;
		
		this.handStyle = 1;

		this.lastScore = 1;

		this.bestScore = 0;

		this.collected = 0;

		this.playCount = 0;

		this.giftsRecieved = 0;

		this.vibroOn = false;

		this.soundOn = true;

		this.isNoAds = 0;

		this.rollTutorial = true;

		this.sushiTutorial = true;

		this.fishTutorial = true;

		this.potatoTutorial = true;

		this.carrotTutorial = true;

		this.toasterTutorial = true;

		this.rated = false;

		// MinValue stands for no recorded opening.
		this.lastOpenedDate = DateTime.MinValue;

		this.daysInRow = 0;

		// Ticks counts 100-nanosecond intervals of local time, taken when the object is created.
		this.timeStamp = System.DateTime.Now.Ticks;

		this.periodMultTime = 0;

		this.periodName = "First";

		this.rollsStatuses = new int[21];

		// Rolls start with index 0 at 1, index 1 at 2, and every other index at 0.
		for (int i = 0; i < this.rollsStatuses.Length; i++)
		{
			if (i == 0)
			{
				this.rollsStatuses[i] = 1;
				continue;
			}
			if (i == 1) {
				this.rollsStatuses[i] = 2;
				continue;
			}
			this.rollsStatuses[i] = 0;
		}

		this.handsStatuses = new int[21];

		// Hands start at 1, 2, 3 and 4 for indices 0 to 3, and 0 after that; Shop casts each value
		// to ItemStatus.
		for (int j = 0; j < this.handsStatuses.Length; j++)
		{
			if (j == 0)
			{
				this.handsStatuses[j] = 1;
				continue;
			}
			if (j == 1) {
				this.handsStatuses[j] = 2;
				continue;
			}
			if (j == 2) {
				this.handsStatuses[j] = 3;
				continue;
			}
			if (j == 3) {
				this.handsStatuses[j] = 4;
				continue;
			}
			this.handsStatuses[j] = 0;
		}
	}
}
