/*
 * A player's weak point. One finger drags it sideways by touch, and it reacts when something hits
 * it. In normal play each hit removes one of five crystals, flashes the rim red, replays the
 * crystal animation and restarts the wiper sweep, and the last crystal ends the game. Once
 * Annihilate is set, hits instead count down a second health of five that turns on fire effects
 * and finally clears the placed objects. Reset and ToMainMenuPos restore the state between games.
 */
using UnityEngine;

public class WeakpointBehaviour : MonoBehaviour {
	
	private Vector3 mainMenuPos;
	private Vector3 startPos;
	private int touchID;
	private bool move;
	private Vector3 targetPos;
	public GameObject[] crystals;
	public GameObject[] energy;
	public GameObject lightSource;
	public GameObject fireParticle;
	public GameObject finalFireParticles;
	
	public GameObject animCrystalContainer;
	public GameObject animCrystal;
	private Color defaultColor;
	private float rimPower;
	
	private bool annihilate;
	private int health = 5;
	private int annihilateHealth = 5;

	public AudioClip hitSound;
	public AudioClip anniHitSound;
	public AudioClip fireSound;
	public AudioClip scrapeSound;
	public AudioClip clankSound;

	/// <summary>
	/// Keeps the starting position for ToMainMenuPos and the material's rim settings, so
	/// DefaultColor can undo HitColor.
	/// </summary>
	void Start () {
		mainMenuPos = transform.position;
		defaultColor = renderer.material.GetColor("_RimColor");
		rimPower = renderer.material.GetFloat("_RimPower");
	}
	
	/// <summary>
	/// Only the finger given through TouchID moves the weak point, and only while move is true.
	/// Ended still applies the last position, while Canceled doesn't. Both stop the scrape loop and
	/// play a clank.
	/// </summary>
	void Update () {
		if (move) {
			foreach (Touch touch in Input.touches) {
				if(touch.fingerId == touchID){
					switch (touch.phase) {
					case TouchPhase.Moved:
						MoveToPos(touch.position);
						break;
					case TouchPhase.Ended:						
						MoveToPos(touch.position);
						move = false;
						audio.Stop();
						audio.PlayOneShot(clankSound);
						break;
					case TouchPhase.Canceled:
						move = false;
						audio.Stop();
						audio.PlayOneShot(clankSound);
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Only x follows the finger, and it is clamped to ±11; a touch mapping to x = 14 stops at 11.
	/// y and z come from targetPos, which is set by Reset, StartPos and ToMainMenuPos.
	/// </summary>
	void MoveToPos (Vector3 newScreenPos) {
		targetPos.x = TouchToPosition.GetWorldPosition(newScreenPos).x;
		if (targetPos.x > 11f) targetPos.x = 11f;
		if (targetPos.x < -11f) targetPos.x = -11f;
		transform.position = targetPos;
	}
	
	void OnCollisionEnter () {
		transform.parent.gameObject.GetComponent<ShakeObject>().enabled = true;
		
		if (annihilate) {
			annihilateHealth--;
			// annihilateHealth counts 5 to 0: fire starts at 4, heavier fire at 3, and at 0 the
			// parent animation plays and placed objects are cleared.
			switch (annihilateHealth) {
			case 4:
				fireParticle.SetActive(true); audio.clip = fireSound; audio.Play(); break;
			case 3:
				finalFireParticles.SetActive(true); break;
			case 0:
				transform.parent.gameObject.animation.Play();
				GameManager.instance.ClearPlacedObjects();
				GameManager.instance.PlayAudioShot(anniHitSound);
				break;
			}
			// These are checked on every hit after the switch, so later counts keep the effects
			// on. At 1, for example, both fire effects are set active again.
			if(annihilateHealth < 2) finalFireParticles.SetActive(true);
			if(annihilateHealth < 4) fireParticle.SetActive(true);
		}		
		
		else {
			// While the crystal animation object is active, further hits cost no health.
			if (!animCrystal.activeInHierarchy) {
				health--;
				// Health goes from 5 down to 0, and crystals[health] hides crystals from the
				// highest index down: the first hit hides crystals[4]. This needs five crystals.
				if (health >= 0) {
					CameraFade.StartAlphaFade( Color.red, true, 1, 0.0f);
					HitColor();
					Invoke("DefaultColor", 1f);
					crystals[health].SetActive(false);
					animCrystalContainer.transform.position = crystals[health].transform.position;
					GameManager.instance.PlayAudioShot(hitSound);
					animCrystal.animation.Stop();
					animCrystal.SetActive(true);
					animCrystal.animation.Play();
					StartWiper();				
				}

				// The last hit still runs the block above, including StartWiper. The wiper is then
				// switched straight off and the game ends.
				if (health == 0){
					GameManager.instance.wiper.SetActive(false);
					GameManager.instance.GameEnd();				
				}
			}
		}
	}

	/// <summary>
	/// Switching the wiper off and on again makes Wiper.OnEnable run anew, starting a fresh sweep
	/// from this weak point's crystal row.
	/// </summary>
	public void StartWiper () {
		GameManager.instance.wiper.SetActive(false);
		GameManager.instance.wiper.transform.position = new Vector3 (GameManager.instance.wiper.transform.position.x, GameManager.instance.wiper.transform.position.y, crystals[0].transform.position.z);
		GameManager.instance.wiper.SetActive(true);
	}
	
	public void HitColor () {
		renderer.material.SetColor("_RimColor", Color.red);
		renderer.material.SetFloat("_RimPower", 0.3f);
	}
	
	public void DefaultColor () {
		renderer.material.SetColor("_RimColor", defaultColor);
		renderer.material.SetFloat("_RimPower", rimPower);
	}	
	
	/// <summary>
	/// Puts the weak point back to full health with all crystals and energy shown. It also centres
	/// it at x = 0 and leaves y and z as they are.
	/// </summary>
	public void Reset () {
		health = 5;
		annihilateHealth = 5;
		annihilate = false;
		fireParticle.SetActive(false);
		finalFireParticles.SetActive(false);
		audio.Stop();
		foreach (GameObject crystal in crystals) {
			crystal.SetActive(true);
		}
		foreach (GameObject indicator in energy) {
			indicator.SetActive(true);
		}
		animCrystal.SetActive(false);
		targetPos = transform.position;
		targetPos.x = 0;
		transform.position = targetPos;
	}
	
	public void ToMainMenuPos () {
		transform.position = mainMenuPos;
		targetPos = transform.position;
		startPos = transform.position;
	}

	/// <summary>
	/// Setting an id starts a drag: the scrape sound loops through the AudioSource and Update
	/// begins following that finger.
	/// </summary>
	public int TouchID {
		get {
			return touchID;
		}
		set {
			touchID = value;
			audio.clip = scrapeSound;
			audio.Play();
			move = true;
		}
	}
	
	public int Health {
		get {
			return health;
		}
		set {
			health = value;
		}
	}
	
	/// <summary>
	/// The setter also updates targetPos so MoveToPos keeps these y and z. It does not move the
	/// object.
	/// </summary>
	public Vector3 StartPos {
		get {
			return startPos;
		}
		set {
			targetPos = value;
			startPos = value;
		}
	}
	
	public bool Annihilate {
		get {
			return annihilate;
		}
		set {
			annihilate = value;
		}
	}
}
