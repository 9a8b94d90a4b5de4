using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene-wide game state: both players' energy, the placed pieces and walls, the rounds of a match
/// and the sounds played for the UI.
/// </summary>
public class GameManager : MonoBehaviour {

	private static GameManager _instance;

	/// <summary>
	/// Lazily finds the scene's GameManager, or creates an empty "_GameManager" object with one
	/// when none exists, as UIManager.instance does.
	/// </summary>
	public static GameManager instance
	{
	    get {
	        if(_instance == null) {
	            _instance = (GameManager) FindObjectOfType(typeof(GameManager));
	            if(_instance == null) {
	                GameObject ins = new GameObject("_GameManager");
	                _instance = ins.AddComponent<GameManager>();
	            }
	        }
	        return _instance;
	    }
	}

	public GameObject weakPoint1;
	public GameObject weakPoint2;
	public GameObject wiper;

	private int energy1;
	private int energy2;
	private int defenseObjects;
	private List<GameObject> placedObjects = new List<GameObject>();

	private int roundsToPlay;
	private int wins1;
	private int wins2;
	private float roundTime;
	
	void Update () {
		// The round's time runs only while the players can touch.
		if (GetComponent<TouchControls>().enabled) {
			roundTime += Time.deltaTime;
		}
	}
	
	public void PlayAudioShot (AudioClip clip) {
		audio.PlayOneShot(clip);
	}
	
	public void PlayAudio (AudioClip clip) {
		audio.clip = clip;
		audio.Play();
	}
	
	/// <summary>
	/// The pieces go at the end of the frame, each giving its energy back in its OnDestroy.
	/// </summary>
	public void ClearPlacedObjects () {
		foreach (GameObject placed in placedObjects) {
			Destroy(placed);
		}
	}
	
	/// <summary>
	/// Ends the round: the player whose base still has crystals wins it, and a player who now holds
	/// more than half of RoundsToPlay wins the match and may burn the other base down.
	/// </summary>
	public void GameEnd () {
		bool winner = weakPoint1.GetComponent<WeakpointBehaviour>().Health > 0;
		
		GetComponent<TouchControls>().enabled = false;
		ClearPlacedObjects();
		
		PlayerPrefs.SetInt("roundsPlayed", PlayerPrefs.GetInt("roundsPlayed") + 1);
		PlayerPrefs.SetFloat("timePlayedStats", PlayerPrefs.GetFloat("timePlayedStats") + roundTime);
		if (roundTime > PlayerPrefs.GetFloat("longestRoundStats")) {
			PlayerPrefs.SetFloat("longestRoundStats", roundTime);
		}
		if (!PlayerPrefs.HasKey("shortestRoundStats") || roundTime < PlayerPrefs.GetFloat("shortestRoundStats")) {
			PlayerPrefs.SetFloat("shortestRoundStats", roundTime);
		}
		
		UIManager.instance.ShowAfterRoundMenu(winner, wins1 + wins2);
		
		if (winner) {
			wins1++;
		} else {
			wins2++;
		}
		
		if ((winner ? wins1 : wins2) * 2 > roundsToPlay) {
			UIManager.instance.ShowEndMenu(winner);
			if (winner) {
				weakPoint2.GetComponent<WeakpointBehaviour>().Annihilate = true;
				wiper.GetComponent<Wiper>().ToAnnihilateState(1);
			} else {
				weakPoint1.GetComponent<WeakpointBehaviour>().Annihilate = true;
				wiper.GetComponent<Wiper>().ToAnnihilateState(2);
			}
			wiper.SetActive(true);
			GetComponent<TouchControls>().enabled = true;
		} else {
			Invoke("NextRound", 3f);
		}
	}
	
	private void NextRound () {
		UIManager.instance.HideAfterRoundMenu();
		ResetRound();
		GetComponent<TouchControls>().enabled = true;
	}
	
	private void ResetRound () {
		weakPoint1.GetComponent<WeakpointBehaviour>().Reset();
		weakPoint2.GetComponent<WeakpointBehaviour>().Reset();
		Energy1 = weakPoint1.GetComponent<WeakpointBehaviour>().energy.Length;
		Energy2 = weakPoint2.GetComponent<WeakpointBehaviour>().energy.Length;
		roundTime = 0;
	}
	
	/// <summary>
	/// Shows as many of the base's energy indicators as there is energy; energy given back by
	/// pieces cleared after a refill stays at the full count.
	/// </summary>
	private int ShowEnergy (GameObject weakPoint, int value) {
		GameObject[] indicators = weakPoint.GetComponent<WeakpointBehaviour>().energy;
		if (value > indicators.Length) value = indicators.Length;
		for (int i = 0; i < indicators.Length; i++) {
			indicators[i].SetActive(i < value);
		}
		return value;
	}
	
	public int Energy1 {
		get { return energy1; }
		set { energy1 = ShowEnergy(weakPoint1, value); }
	}
	
	public int Energy2 {
		get { return energy2; }
		set { energy2 = ShowEnergy(weakPoint2, value); }
	}
	
	public int DefenseObjects {
		get { return defenseObjects; }
		set { defenseObjects = value; }
	}
	
	public List<GameObject> PlacedObjects {
		get { return placedObjects; }
	}
	
	/// <summary>
	/// Setting it starts a new match: no rounds won, bases and energy reset, board cleared, touch
	/// play off until both players confirm their colours.
	/// </summary>
	public int RoundsToPlay {
		get { return roundsToPlay; }
		set {
			roundsToPlay = value;
			wins1 = 0;
			wins2 = 0;
			wiper.SetActive(false);
			ClearPlacedObjects();
			ResetRound();
			UIManager.instance.ResetAfterRoundMenu();
			GetComponent<TouchControls>().enabled = false;
		}
	}
}
