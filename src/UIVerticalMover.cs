/*
 * Shifts five UI rects down by 35 units.
 */
using UnityEngine;

public class UIVerticalMover : MonoBehaviour {
	public RectTransform collectablesMain;
	public RectTransform inappButtons;
	public RectTransform telbetorBanner;
	public RectTransform loseTopUIButtons;
	public RectTransform giftTopUIButtons;

	/// <summary>
	/// Setting offsetMin and offsetMax to the same (0, -35) keeps each rect's height, makes it
	/// flush with its anchors horizontally and moves it 35 down. The values are absolute, so
	/// repeated calls don't move the rects any further.
	/// </summary>
	public void MoveUI(){
		collectablesMain.offsetMin = new Vector2(0f, -35f);
		collectablesMain.offsetMax = new Vector2(0f, -35f);

		inappButtons.offsetMin = new Vector2(0f, -35f);
		inappButtons.offsetMax = new Vector2(0f, -35f);

		telbetorBanner.offsetMin = new Vector2(0f, -35f);
		telbetorBanner.offsetMax = new Vector2(0f, -35f);

		loseTopUIButtons.offsetMin = new Vector2(0f, -35f);
		loseTopUIButtons.offsetMax = new Vector2(0f, -35f);

		giftTopUIButtons.offsetMin = new Vector2(0f, -35f);
		giftTopUIButtons.offsetMax = new Vector2(0f, -35f);
	}
}
