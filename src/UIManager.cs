/*
 * Runs the game's menus as one shared component that other code reaches through instance. Button
 * handlers switch panels on and off and play a sound through GameManager. During setup it pushes
 * the chosen player colours onto both weak points. It also tells GameManager how many rounds to
 * play and decides which round indicators show results. The settings panel reads play statistics
 * from PlayerPrefs. It also cycles the quality level and toggles sound and music.
 */
using UnityEngine;
using ChartboostSDK;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	private static UIManager _instance;
	
	/// <summary>
	/// Only reports whether an instance has been set. Unlike instance, it never searches the scene
	/// or creates an object.
	/// </summary>
	public static bool isActive
	{
	    get {
	        return _instance != null;
	    }
	}		
	
	/// <summary>
	/// Uses the cached instance if there is one. If not, it searches the scene for a UIManager, and
	/// only when none exists does it create a "_UIManager" object with a new component, which has
	/// none of the inspector references filled in.
	/// </summary>
	public static UIManager instance
	{
	    get {
	        if(_instance == null) {
	            _instance = (UIManager) FindObjectOfType(typeof(UIManager));
	            if(_instance == null) {
	                GameObject ins = new GameObject("_UIManager");
	                _instance = ins.AddComponent<UIManager>();
	            }
	        }
	        return _instance;
	    }
	}	

	public GameObject mainMenuUI;
	public GameObject directLight;
	public Button lightButton;
	public GameObject settingsUI;
	public GameObject settingsUIContainer;
	public GameObject creditsUI;
	public GameObject graphics2;
	public GameObject graphics3;
	public GameObject noSound;
	public GameObject noMusic;
	public AudioSource music;
	public GameObject prepareUI;
	public GameObject colorUI1;
	public GameObject colorUI2;
	private Color color1;
	private Color color2;
	public Button rounds1;
	public Button rounds3;
	public Button rounds5;
	public GameObject afterRoundMenuUI;
	private int startRoundDisplay;
	public Image[] roundsResults;
	
	public GameObject annhihilate1;
	public GameObject annhihilate2;
	public GameObject giveUp1;
	public GameObject giveUp2;
	public GameObject mainMenu1;
	public GameObject mainMenu2;
	
	public GameObject roundsStatsText;
	public GameObject timeStatsText;
	public GameObject longestRoundText;
	public GameObject shortestRoundText;
	
	/// <summary>
	/// Colour for the round buttons that are not selected. SetRounds paints the selected one black.
	/// </summary>
	private Color uiColor = new Color (0, 0.624f, 0.996f, 0.604f); // BLUE
	private Vector3 roundResultsScale = new Vector3(0.4f, 0.4f, 0.4f);
	
	public AudioClip swoosh;
	public AudioClip confirm;
	public AudioClip selectSound;

	/* EVENT CALLS */		
	public void ShowMainMenu () {
		GameManager.instance.PlayAudioShot(swoosh);
		HideAfterRoundMenu();
		HidePrepareMenu();
		mainMenuUI.SetActive(true);
	}
	
	public void HideMainMenu () {
		mainMenuUI.SetActive(false);
	}

	/// <summary>
	/// The button colour is read from the light's state after the toggle, so it shows white while
	/// the light is on and black while it is off.
	/// </summary>
	public void ToggleDirLight () {
		directLight.SetActive(!directLight.activeInHierarchy);
		
		if(directLight.activeInHierarchy)
			lightButton.image.color = Color.white;
		else
			lightButton.image.color = Color.black;
		
		GameManager.instance.PlayAudioShot(confirm);
	}
	
	/// <summary>
	/// Each time the menu opens it goes back to the defaults: 3 rounds, GetColor(3) for player 1
	/// and GetColor(4) for player 2. Both colour pickers are also shown again, so both players must
	/// confirm anew.
	/// </summary>
	public void ShowPrepareMenu () {
		GameManager.instance.PlayAudioShot(swoosh);
		HideMainMenu();
		prepareUI.SetActive(true);
		SetRounds(3);	// set standard
		SetPlayerColor1(3); // - GREEN
		SetPlayerColor2(4); // - BLUE
		colorUI1.SetActive(true);
		colorUI2.SetActive(true);
		
	}
	
	public void HidePrepareMenu () {
		prepareUI.SetActive(false);
	}

	/* COLOR */
	public void SetPlayerColor1 (int newColor) {
		color1 = GetColor(newColor);		
		GameManager.instance.weakPoint1.GetComponent<WeakpointBehaviour>().lightSource.light.color = color1;
		foreach (GameObject crystal in GameManager.instance.weakPoint1.GetComponent<WeakpointBehaviour>().crystals) {
			crystal.renderer.material.SetColor("_RimColor", color1);
		}
		GameManager.instance.weakPoint1.GetComponent<WeakpointBehaviour>().animCrystal.renderer.material.SetColor("_RimColor", color1);
	}
	
	public void SetPlayerColor2 (int newColor) {
		color2 = GetColor(newColor);
		GameManager.instance.weakPoint2.GetComponent<WeakpointBehaviour>().lightSource.light.color = color2;
		foreach (GameObject crystal in GameManager.instance.weakPoint2.GetComponent<WeakpointBehaviour>().crystals) {
			crystal.renderer.material.SetColor("_RimColor", color2);
		}
		GameManager.instance.weakPoint2.GetComponent<WeakpointBehaviour>().animCrystal.renderer.material.SetColor("_RimColor", color2);
	}
	
	/// <summary>
	/// Choices 1 to 5 give red, yellow, green, blue and magenta. Any other number gives gray.
	/// </summary>
	public Color GetColor(int choice){
		switch (choice) {
		case 1:
			return Color.red;
		case 2:
			return Color.yellow;
		case 3:
			return Color.green;
		case 4:
			return Color.blue;
		case 5:
			return Color.magenta;
		default:
			return Color.gray;
		}
	}	
	
	/// <summary>
	/// Any value other than 1 confirms player 2. Touch controls are turned on only after both
	/// pickers are hidden, so play starts only when both players have confirmed.
	/// </summary>
	public void ConfirmColor(int playerConf){
		GameManager.instance.PlayAudioShot(confirm);
		if (playerConf == 1){
			colorUI1.SetActive(false);			
		} else {
			colorUI2.SetActive(false);				
		}
		if (!colorUI1.activeInHierarchy && !colorUI2.activeInHierarchy){
			HidePrepareMenu();
			GameManager.instance.GetComponent<TouchControls>().enabled = true;
		}
	}
				
	/* AFTER ROUND MENU */
	public void ShowAfterRoundMenu (bool winner, int roundsPlayed) {
		GameManager.instance.PlayAudioShot(swoosh);
		afterRoundMenuUI.SetActive(true);
		
		if (winner) {
			roundsResults[roundsPlayed+startRoundDisplay].color = color1;
		} else {
			roundsResults[roundsPlayed+startRoundDisplay].color = color2;
		}
		
		roundsResults[roundsPlayed+startRoundDisplay].animation.Play();
}
	
	/// <summary>
	/// Swaps the give-up buttons for the result on the winner's side only. ResetAfterRoundMenu
	/// undoes exactly these changes.
	/// </summary>
	public void ShowEndMenu (bool winner) {
		GameManager.instance.PlayAudioShot(swoosh);
		giveUp1.SetActive(false);
		giveUp2.SetActive(false);
		
		if (winner) {
			annhihilate1.SetActive(true);
			mainMenu1.SetActive(true);
		} else {
			annhihilate2.SetActive(true);
			mainMenu2.SetActive(true);
		}
	}
	
	public void ResetAfterRoundMenu () {
		annhihilate1.SetActive(false);
		annhihilate2.SetActive(false);
		mainMenu1.SetActive(false);
		mainMenu2.SetActive(false);
		giveUp1.SetActive(true);
		giveUp2.SetActive(true);
	}
	
	/// <summary>
	/// Stopping an animation leaves the transform where it stopped, so each indicator's scale is
	/// set back to 0.4 before the panel hides.
	/// </summary>
	public void HideAfterRoundMenu () {
		for (int i = 0; i < roundsResults.Length; i++) {
			roundsResults[i].animation.Stop();
			roundsResults[i].transform.localScale = roundResultsScale;
		}
		afterRoundMenuUI.SetActive(false);
	}	
	
		/* SETTINGS MENU */
	public void ShowSettingsMenu () {
		SetGraphicsUI();
		if (PlayerPrefs.HasKey("roundsPlayed") && PlayerPrefs.HasKey("timePlayedStats")) {
			roundsStatsText.GetComponent<Text>().text = " "+PlayerPrefs.GetInt("roundsPlayed");
			timeStatsText.GetComponent<Text>().text = TimeCalc.SecondsToMinHour(PlayerPrefs.GetFloat("timePlayedStats"));
			longestRoundText.GetComponent<Text>().text = TimeCalc.SecondsToMin(PlayerPrefs.GetFloat("longestRoundStats"));
		}
		
		if (PlayerPrefs.HasKey("shortestRoundStats")) {
			shortestRoundText.GetComponent<Text>().text = TimeCalc.SecondsToMin(PlayerPrefs.GetFloat("shortestRoundStats"));
		} else shortestRoundText.GetComponent<Text>().text = "0 sec";
		
		GameManager.instance.PlayAudioShot(swoosh);
		HideMainMenu();
		settingsUI.SetActive(true);
	}
	
	/// <summary>
	/// One back button serves two levels: it closes the credits if they are open, and otherwise
	/// leaves settings for the main menu.
	/// </summary>
	public void SettingsBackButton () {
		if (creditsUI.activeInHierarchy)
			HideCredits();
		else
			HideSettingsMenu();
	}
	
	public void HideSettingsMenu () {
		settingsUI.SetActive(false);
		ShowMainMenu();
	}
	
	public void ShowCredits () {
		GameManager.instance.PlayAudioShot(swoosh);
		settingsUIContainer.SetActive(false);
		creditsUI.SetActive(true);
	}
	
	public void HideCredits () {
		GameManager.instance.PlayAudioShot(swoosh);
		settingsUIContainer.SetActive(true);
		creditsUI.SetActive(false);
	}
	
	public void OpenTwitter () {
		GameManager.instance.PlayAudioShot(confirm);
		Application.OpenURL("http://www.twitter.com/examplestudio/");
	}
	
	public void OpenFacebook () {
		GameManager.instance.PlayAudioShot(confirm);
		Application.OpenURL("https://www.facebook.com/examplestudio/");
	}
	
	public void OpenMinotro () {
		GameManager.instance.PlayAudioShot(confirm);
		Application.OpenURL("http://studio.example");
	}
	
	public void OpenBlog () {
		GameManager.instance.PlayAudioShot(confirm);
		Application.OpenURL("http://blog.studio.example");
	}
	
	public void OpenHowTo () {
		GameManager.instance.PlayAudioShot(confirm);
	}
	
	/// <summary>
	/// Cycles the quality level 0 → 1 → 2 → 0. At any other level nothing changes, and the
	/// indicators keep their last state.
	/// </summary>
	public void ChangeGraphics () {
		GameManager.instance.PlayAudioShot(confirm);
		print(QualitySettings.GetQualityLevel());
		switch(QualitySettings.GetQualityLevel()) {
		case 0:
			QualitySettings.SetQualityLevel(1);
			break;
		case 1:
			QualitySettings.SetQualityLevel(2);
			break;
		case 2:
			QualitySettings.SetQualityLevel(0);
			break;
		}
		SetGraphicsUI();
	}

	/// <summary>
	/// Shows one indicator per step above low: none at 0, graphics2 at 1, both at 2.
	/// </summary>
	public void SetGraphicsUI () {
		switch(QualitySettings.GetQualityLevel()) {
		case 0: //LOW 
			graphics2.SetActive(false);
			graphics3.SetActive(false);
			break;
		case 1: //MID
			graphics2.SetActive(true);
			graphics3.SetActive(false);
			break;
		case 2: //HIGH
			graphics2.SetActive(true);
			graphics3.SetActive(true);
			break;		
		}		
	}
		
	/// <summary>
	/// Sound is treated as off only at volume 0. Any other volume counts as on, so the next press
	/// sets it to 0 and a press after that restores it to 1.
	/// </summary>
	public void ChangeSound () {
		GameManager.instance.PlayAudioShot(confirm);
		if (AudioListener.volume == 0) {
			AudioListener.volume = 1;
		} else {
			AudioListener.volume = 0;
		}
		SetSoundUI();
	}
	
	public void SetSoundUI () {
		if (AudioListener.volume == 0) {
			noSound.SetActive(true);
		} else {
			noSound.SetActive(false);
		}
	}

	/// <summary>
	/// The no-music icon always follows the mute flag, so the two can't get out of step.
	/// </summary>
	public void ChangeMusic () {
		GameManager.instance.PlayAudioShot(confirm);
		music.mute = !music.mute;
		noMusic.SetActive(music.mute);
	}
	
	/// <summary>
	/// Every slot is first enabled and turned gray, and then the outer slots are hidden so the
	/// visible ones sit in the middle. With 1 round only slot 2 shows (offset 2), with 3 rounds
	/// slots 1 to 3 (offset 1), and with 5 rounds all slots (offset 0). This needs at least five
	/// slots. Any other count highlights no button, leaves every slot visible and keeps the
	/// previous offset.
	/// </summary>
	public void SetRounds (int rounds) {
		GameManager.instance.RoundsToPlay = rounds;
		switch(rounds) {
		case 1:
			rounds1.image.color = Color.black;
			rounds3.image.color = uiColor;
			rounds5.image.color = uiColor;
			break;
		case 3:
			rounds3.image.color = Color.black;
			rounds1.image.color = uiColor;
			rounds5.image.color = uiColor;				
			break;
		case 5:
			rounds5.image.color = Color.black;
			rounds3.image.color = uiColor;
			rounds1.image.color = uiColor;				
			break;						
		}
		
		for (int i = 0; i < roundsResults.Length; i++) {
			roundsResults[i].enabled = true;
			roundsResults[i].color = Color.gray;
		}
		
		switch(rounds) {
		case 1:
			startRoundDisplay = 2;
			roundsResults[0].enabled = false;
			roundsResults[1].enabled = false;
			roundsResults[3].enabled = false;
			roundsResults[4].enabled = false;
			break;
		case 3:	
			startRoundDisplay = 1;
			roundsResults[0].enabled = false;
			roundsResults[4].enabled = false;
			break;
		case 5:	
			startRoundDisplay = 0;
			break;
		}
		
	}
	
	public void PlaySelectSound () {
		GameManager.instance.PlayAudioShot(selectSound);
	}
}
