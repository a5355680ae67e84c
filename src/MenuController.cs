/*
 * Starts the menu scene by playing the splash screen from its Start callback.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {
    public MainMenu mainMenu;
    public SplashScreen splashScreen;
    
    void Awake () {
        
    }

    void Start()
    {
        splashScreen.Play();
    }

    void Update () {
		
	}
}
