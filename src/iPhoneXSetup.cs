/*
 * Adapts the camera size, canvas scaling and Game's white panel positions to tall screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class iPhoneXSetup : MonoBehaviour {

    public CanvasScaler main;
    public CanvasScaler whitePanel;
	public CanvasScaler mainCollectables;
	public CanvasScaler dailyRewards;
	Game game;

	public float resMatch = 0.84f;

	void Start(){
		// Game must be found before Setup runs, because Setup writes its panel positions.
		game = FindObjectOfType<Game>();
		Setup ();
	}

	public void Setup(){
		// A screen counts as tall when height/width exceeds 1.8. For example, 2436/1125 ≈ 2.17
		// takes this branch, while 1920/1080 ≈ 1.78 does not.
		if(Screen.height / (float)Screen.width > 1.8f){
			Camera.main.orthographicSize = 6f;
			main.matchWidthOrHeight = resMatch;
			whitePanel.matchWidthOrHeight = resMatch;
			mainCollectables.matchWidthOrHeight = resMatch;
			dailyRewards.matchWidthOrHeight = resMatch;

			game.whitePanelPosStart = -250f;
			game.whitePanelPosLose = -1000f;
			game.whitePanelPosHide = -1500f;
		}else{
			// This branch does not set dailyRewards, so that scaler keeps its earlier value.
			Camera.main.orthographicSize = 5f;
			main.matchWidthOrHeight = 1f;
			whitePanel.matchWidthOrHeight = 1f;
			mainCollectables.matchWidthOrHeight = 1f;

			game.whitePanelPosStart = -313f;
			game.whitePanelPosLose = -969f;
			game.whitePanelPosHide = -1000f;
		}
	}
}
