/*
 * Drives the object being cut on the board, switching between sushi, multi-segment rolls, and the
 * potato, fish, carrot and toaster objects. For rolls it tracks how many segments are left. Each
 * Cut shortens the roll, drops a piece from a pool of four, and plays a slice flash with
 * particles; the last cut tells Game to wait for a win. Style maps saved shop selections onto the
 * roll controllers and piece sprites. GoDown, GoLeft and GoRight tween the object away, then Reset
 * returns it to its starting point.
 */
using System.Collections.Generic;
using UnityEngine;

public class Roll : MonoBehaviour {

	public Game game;
	public GameObject slice;
	public ParticleSystem sliceParticles;
	public ParticleSystem sliceParticlesPink;
	public Potato potato;
	public Fish fish;
	public Carrot carrot;
	public Toaster toaster;
	
	public List<RollController> rollControllers;

	public List<GameObject> sushis;

	public int currentRandomStyle = 1;
	int length;
	/// <summary>
	/// type selects what is shown: 0 is sushi, 1 to 5 is a roll with that many cuts, and 6 to 9 are
	/// the potato, fish, carrot and toaster.
	/// </summary>
	private int type = 2;
	/// <summary>
	/// A value of 0 means use currentRandomStyle; any other value maps to controller index style -
	/// 1.
	/// </summary>
	int style;

	public GameObject rollPiecePrefab;

	public float pieceSize = 0.3f;

	[HideInInspector]
	public Vector3 originalPos;

	List<GameObject> pieces = new List<GameObject>();

	Vector3 sliceScale = new Vector3(2.5f, 0.01f, 1);

	/// <summary>
	/// The setter first hides every child, then turns on only the object for the new type; values
	/// outside 0 to 9 leave everything hidden with length 0. For example, Type = 3 sets length 3
	/// and asks the current style's controller to show 4 segments.
	/// </summary>
	public int Type {
		set {
			this.type = value;
			foreach (Transform child in this.transform) {
	            child.gameObject.SetActive(false);
			}
			if (this.type > 0 && this.type < 6) {
				this.length = this.type;
			} else {
				this.length = 0;
			}
			if (this.type == 0) {
				sushis[UnityEngine.Random.Range(0, sushis.Count)].SetActive(true);
			} 
			else if (this.type > 0 && this.type < 6) {
	            rollControllers[this.Style].ShowRoll(this.length + 1);
	            rollControllers[this.Style].gameObject.SetActive(true);
			} else if (this.type == 6) {
	            this.potato.gameObject.SetActive(true);
	            this.potato.Reset();
			} else if (this.type == 7) {
	            this.fish.gameObject.SetActive(true);
	            this.fish.Reset();
			} else if (this.type == 8) {
	            this.carrot.gameObject.SetActive(true);
	            this.carrot.Reset();
			} else if (this.type == 9) {
	            this.toaster.gameObject.SetActive(true);
	            this.toaster.Reset();
			}
			Debug.Log(type + " " + this.length + " " + this.style);
		}
		get {
			return this.type;
		}
	}

	public int Length {
		set {
			this.length = value;
            rollControllers[0].ShowRoll(this.length + 1);
		}
		get {
			return this.length;
		}
	}

	/// <summary>
	/// The setter sets the saved rollStyle entry to 1 and marks the new index 2 before touching any
	/// visuals. It then shows only controller Style and restyles every pooled piece. When
	/// ShopItem.Choose calls it, rollStyle already equals value, so the first write briefly sets
	/// that entry to 1 and the second restores it to 2.
	/// </summary>
	public int Style {
		set {
			this.style = value;
			SaveLoad.savedGame.rollsStatuses[SaveLoad.savedGame.rollStyle] = 1;
			SaveLoad.savedGame.rollsStatuses[this.style] = 2;
			if (style >= SaveLoad.savedGame.rollsStatuses.Length) {
			} else {
	            for (int i = 0; i < rollControllers.Count; i++) {
	                if (i != this.Style) {
	                    rollControllers[i].gameObject.SetActive(false);
	                } else {
	                    rollControllers[i].ShowRoll(this.length + 1);
	                    rollControllers[i].gameObject.SetActive(true);
	                }
	            }
	            foreach (GameObject piece in this.pieces)
	            {
	                piece.GetComponent <RollPiece>().SetStyle(this.Style);
	            }
			}
		}
		get {
			// Example: style 0 returns currentRandomStyle, and style 4 returns 3.
			if (this.style == 0) {
				return this.currentRandomStyle;
			}
			return this.style - 1;
		}
	}

    void Awake()
    {
        this.originalPos = this.transform.position;
        
		// Builds a pool of four pieces parked off-screen at x = 100, each also registered in
		// Game's shakables list.
		for (int i = 0; i < 4; i++) {
	        GameObject piece = Instantiate(this.rollPiecePrefab);
	        piece.SetActive(false);
	        piece.transform.position = Vector3.right * 100f;
	        this.pieces.Add(piece);
			game.shakables.Add(piece.GetComponent<PerlinShake>());
		}
        // Replaces the prefab reference with a scene instance parented to the roll, so later slice
        // calls move this copy.
        this.slice = Instantiate(this.slice);
        this.slice.transform.parent = this.transform;
		potato.gameObject.SetActive(false);
    }

    /// <summary>
    /// Picks at random among saved indices whose status is exactly 1, so the chosen style (status
    /// 2) is never picked and at least one entry must be 1. It stores index - 1 to match the
    /// controller numbering the Style getter uses.
    /// </summary>
    public void SetCurrentRandomStyle() {
    	List<int> unlockedStyles = new List<int>();
        for (int i = 0; i < SaveLoad.savedGame.rollsStatuses.Length; i++) {
        	if (SaveLoad.savedGame.rollsStatuses[i] == 1) {
        		unlockedStyles.Add(i);
        	}
        }
        currentRandomStyle = unlockedStyles[UnityEngine.Random.Range(0, unlockedStyles.Count)] - 1;
        for (int i = 0; i < this.rollControllers.Count; i++) {
            if (i != this.currentRandomStyle) {
                this.rollControllers[i].gameObject.SetActive(false);
            } else {
                this.rollControllers[i].ShowRoll(this.length + 1);
                this.rollControllers[i].gameObject.SetActive(true);
            }
        }
        foreach (GameObject piece in this.pieces)
        {
            piece.GetComponent <RollPiece>().SetStyle(this.Style);
        }
    }

    public void Reset()
    {
        this.transform.position = this.originalPos;
        this.fish.fishUI.Hide();
        foreach (GameObject piece in this.pieces)
        {
            piece.SetActive(false);
            piece.transform.position = Vector3.right * 100f;
        }
        // Detaches the carrot's grater from its parent.
        this.carrot.grater.parent = null;
    }

    /// <summary>
    /// Cuts apply only to roll types with at least one segment left; other types and empty rolls
    /// are ignored.
    /// </summary>
    public void Cut()
    {
        if ((this.type > 0 && this.type < 6) && this.length >= 1) {
            this.Length--;
            // Worked example with transform y 0 and pieceSize 0.3: length going from 3 to 2 gives
            // pieceY 0.9. With type 3 the z offset is -0.1 * (3 - 2) = -0.1, so each later piece
            // sits 0.1 lower in z than the one before.
            float pieceY = this.transform.position.y + this.pieceSize * (this.length + 1);
            this.PlacePiece(pieceY * Vector3.up - Vector3.forward * 0.1f * (this.type - this.length) + Vector3.right * this.transform.position.x);
            // The slice flash sits 0.6 per remaining segment plus 1.35 above the roll; with length
            // 2 and y 0 it lands at 2.55.
            float _y_diff = 0.6f * this.length + this.transform.position.y + 1.35f;
            this.SliceAndParticles(_y_diff);
            this.rollControllers[this.Style].ShowRoll(this.Length + 1);
            // When no segments are left, control passes to Game.BeginWaitForWin.
            if (this.length == 0) {
                game.BeginWaitForWin();
            }
        }
    }

    /// <summary>
    /// Any particlesType other than 1 uses the default particles.
    /// </summary>
    public void SliceAndParticles(float _y_diff, int particlesType=0)
    {
        // The x position follows the board, not the roll, and z is fixed at -4.
        this.slice.transform.position = new Vector3(game.board.transform.position.x, _y_diff , -4f);
        this.slice.transform.eulerAngles = Vector3.zero;
        this.slice.SetActive(true);
        var currentParticles = sliceParticles;
        if (particlesType == 0) {
        	currentParticles = sliceParticles;
        } else if (particlesType == 1) {
        	currentParticles = sliceParticlesPink;
        }
        currentParticles.transform.position = this.slice.transform.position;
        currentParticles.gameObject.SetActive(true);
        currentParticles.Play();
        // The slice grows for 0.1 s, then DisableSlice restores unit scale and hides it so the
        // next call starts from the same state.
        LeanTween.scale(this.slice, this.sliceScale, 0.1f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(this.DisableSlice);
    }

    /// <summary>
    /// Turns on the first inactive pooled piece; if all four are active, the call does nothing.
    /// </summary>
    public void PlacePiece(Vector3 pos)
    {
        foreach (GameObject piece in this.pieces)
        {
            if (!piece.activeSelf)
            {
                piece.SetActive(true);
                piece.transform.position = pos;
                break;
            }
        }
    }

    private void DisableSlice()
    {
        this.slice.transform.localScale = Vector3.one;
        this.slice.SetActive(false);
    }

    public void GoDown()
    {
        // When the roll's tween finishes, Reset moves it back to originalPos and hides and parks
        // the pieces that moved with it.
        LeanTween.moveY(this.gameObject, -10.7f, 0.2f).setEase(LeanTweenType.easeOutCubic).setOnComplete(this.Reset);
        foreach (GameObject piece in this.pieces)
        {
			
			LeanTween.moveY(piece, -10.7f, 0.2f).setEase(LeanTweenType.easeOutCubic);
		}
    }

    public void GoRight() {
        LeanTween.moveX(this.gameObject, 8f, 0.2f).setEase(LeanTweenType.easeOutCubic).setOnComplete(this.Reset);
	}

    public void GoLeft() {
        LeanTween.moveX(this.gameObject, -8f, 0.2f).setEase(LeanTweenType.easeOutCubic).setOnComplete(this.Reset);
    }

    public void WrongSlice() {
        // Misfire flash at a fixed height with a random tilt between 20 and 320 degrees around z,
        // reusing DisableSlice for cleanup.
        slice.transform.position = - 0.7f * Vector3.up;
        slice.transform.eulerAngles = UnityEngine.Random.Range(20f, 320f) * Vector3.forward;
        this.slice.SetActive(true);
        LeanTween.scale(this.slice, this.sliceScale, 0.1f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(this.DisableSlice);
    }

}
