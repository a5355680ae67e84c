using UnityEngine;

public class GachaAnimatorBase : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}

	public void AnimationEnded () {
	    // This is meant to be called from an animation event and needs a GachaPanel in the scene.
	    FindObjectOfType<GachaPanel>().GachaAnimationEnd();
	}
}
