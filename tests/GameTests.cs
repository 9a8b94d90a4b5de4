/*
 * Each test builds a Scene and steers it with text commands: "ui" calls a menu action, "touch"
 * feeds a finger event in screen pixels, and "wait" advances time. Run captures what the stubs
 * print, so sounds and opened links are checked as output lines. Screen points map to the board
 * through the stub camera (x = X / 10 - 15, z = Y / 10 - 25), which is how the expected positions
 * below are worked out. Match brings a scene to live touch play, and Drag sends one finger's
 * began, moved and ended events.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the game through the example's scene: one test a job, then the rules the jobs rest on.
/// </summary>
public class GameTests {

	/// <summary>
	/// Console.Out is swapped for a buffer so the stubs' "sound NAME" and "open URL" lines can be
	/// asserted, and it is restored in finally even when a command throws.
	/// </summary>
	private static string Run (Scene scene, params string[] commands) {
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try {
			foreach (string command in commands) scene.Run(command);
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}

	private static Scene Match (int rounds) {
		var scene = new Scene();
		// Touch play starts only after both players confirm a colour, so every match-based test
		// goes through both ConfirmColor calls.
		Run(scene, "ui ShowPrepareMenu", "ui SetRounds " + rounds, "ui ConfirmColor 1", "ui ConfirmColor 2");
		return scene;
	}

	private static string Drag (Scene scene, int finger, int x0, int y0, int x1, int y1) {
		// The ended event repeats the moved point, so the drag's length and direction are set by
		// the one move.
		return Run(scene, $"touch {finger} began {x0} {y0}", $"touch {finger} moved {x1} {y1}", $"touch {finger} ended {x1} {y1}");
	}

	private static GameObject Find (string name) {
		return GameObject.Find(name);
	}

	[Fact]
	public void PlacingSpendsEnergyRefusesWithoutItAndRefundsWhenThePieceGoes () {
		Scene scene = Match(3);
		// Five placements at (0, -10) use up player 1's energy from 5 to 0, and the last energy
		// indicator is hidden.
		for (int finger = 1; finger <= 5; finger++) Assert.Contains("sound place", Run(scene, $"touch {finger} began 150 150"));
		Assert.Equal(0, scene.game.Energy1);
		Assert.False(Find("energy1_0").activeSelf);

		// A sixth touch with no energy plays the refusal sound and adds no piece.
		Assert.Contains("sound noPlace", Run(scene, "touch 6 began 150 150", "wait 0.1"));
		Assert.Equal(5, scene.game.PlacedObjects.Count);

		// Cancelling finger 1 takes its piece away and refunds one energy.
		Run(scene, "touch 1 canceled 150 150");
		Assert.Equal(1, scene.game.Energy1);
		Assert.Equal(4, scene.game.PlacedObjects.Count);
	}

	[Fact]
	public void AShotFliesAwayFromTheDragAndHitsTheOtherBase () {
		Scene scene = Match(3);
		// The drag goes from z = -10 to z = -15, toward player 1's own side, and the shot is
		// expected to fly the other way, into base 2.
		Assert.Contains("sound shoot", Drag(scene, 1, 150, 150, 150, 100));
		Assert.Equal("a", scene.game.PlacedObjects[0].tag);
		Assert.Contains("sound explosion", Run(scene, "wait 1.5"));
		Assert.Equal(4, scene.base2.Health);
		// Base 2 drops from 5 to 4 health and the spent energy is back once the shot is gone.
		Assert.Equal(5, scene.game.Energy1);
		Assert.True(Find("explosion").activeInHierarchy);
	}

	[Fact]
	public void ASidewaysDragRaisesAWallThatHitsWearDown () {
		Scene scene = Match(3);
		// A drag from x = -5 to x = 1 at z = -10 is sideways, and the wall stands at the midpoint,
		// (-2, 0, -10).
		Assert.Contains("sound defense", Drag(scene, 1, 100, 150, 160, 150));
		Assert.Equal(1, scene.game.DefenseObjects);
		Assert.Equal("d", scene.game.PlacedObjects[0].tag);
		DefenseObject wall = Find("wall(Clone)").GetComponent<DefenseObject>();
		Assert.Equal(new Vector3(-2, 0, -10), wall.transform.position);

		// The explosion is taken before the wall is destroyed, since Find returns null for it
		// afterwards.
		GameObject explosion = wall.ExplosionParticle;
		wall.Health = 1;
		// Player 2 drags from z = 10 to z = 15 at x = -2, so the shot flies toward -z on the
		// wall's line and its one hit removes it.
		Drag(scene, 2, 130, 350, 130, 400);
		Run(scene, "wait 1");
		Assert.Equal(0, scene.game.DefenseObjects);
		Assert.Null(Find("wall(Clone)"));
		Assert.True(explosion.activeSelf);
		Assert.Equal(new Vector3(-2, 0, -10), explosion.transform.position);
		Assert.Equal(5, scene.game.Energy1);
	}

	[Fact]
	public void ABaseFollowsItsFingerAlongX () {
		Scene scene = Match(3);
		// A touch at (150, 50) lands on base 1 at x = 0; moving to X = 200 gives x = 5.
		Assert.Contains("sound scrape", Run(scene, "touch 1 began 150 50", "touch 1 moved 200 50"));
		Assert.Equal(new Vector3(5, 0.5f, -20), scene.base1.transform.position);
		Assert.Contains("sound clank", Run(scene, "touch 1 ended 180 50", "touch 1 moved 100 50"));
		// After the finger lifts, a later move of the same id no longer drags the base, which is
		// left near x = 3.
		Assert.Equal(3, scene.base1.transform.position.x, 3);
	}

	[Fact]
	public void AHitTakesACrystalFlashesShakesAndSweepsTheBoardInSlowMotion () {
		Scene scene = Match(3);
		// A wall is raised at z = -10 first and the shot then fired from x = 2, so the hit on base
		// 2 is checked with a wall already on the board.
		Drag(scene, 1, 100, 150, 160, 150);
		Drag(scene, 2, 170, 150, 170, 100);
		Assert.Contains("sound hit", Run(scene, "wait 1"));
		// Base 2 goes from 5 to 4 health, and crystal index 4 is the one hidden.
		Assert.False(Find("crystal2_4").activeSelf);
		Assert.Equal(Color.red, scene.base2.renderer.material.GetColor("_RimColor"));
		Assert.Equal(1, Find("CameraFade").GetComponent<CameraFade>().overlay.r);
		Assert.True(Find("holder2").GetComponent<ShakeObject>().enabled);
		Assert.True(Find("wiper").activeSelf);
		Assert.True(Time.timeScale < 0.5f);

		// A shot in the wiper's way is destroyed and a wall worn down.
		Drag(scene, 3, 200, 350, 200, 400);
		Run(scene, "wait 8");
		Assert.False(Find("wiper").activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(5, scene.game.Energy2);
		Assert.Equal(2, Find("wall(Clone)").GetComponent<DefenseObject>().Health);
		Assert.Equal(Color.white, scene.base2.renderer.material.GetColor("_RimColor"));
		Assert.Equal(0, Find("CameraFade").GetComponent<CameraFade>().overlay.a);
		Assert.False(Find("holder2").GetComponent<ShakeObject>().enabled);
	}

	[Fact]
	public void RoundsEndInTheWinnersColourAndTheMatchEndsInAnnihilation () {
		Scene scene = Match(3);
		scene.base2.Health = 1;
		// With base 2 on 1 health, one shot ends the round for player 1.
		Drag(scene, 1, 150, 150, 150, 100);
		Run(scene, "wait 1.5");
		Assert.True(scene.ui.afterRoundMenuUI.activeSelf);
		// In a best of three the shown markers are indices 1 to 3, so the first round fills index
		// 1.
		Assert.Equal(Color.green, scene.ui.roundsResults[1].color);
		Assert.False(scene.game.GetComponent<TouchControls>().enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("roundsPlayed"));

		// After 3 seconds the next round begins with base 2 at full health and touch play back on.
		Run(scene, "wait 3");
		Assert.False(scene.ui.afterRoundMenuUI.activeSelf);
		Assert.Equal(5, scene.base2.Health);
		Assert.True(Find("crystal2_4").activeSelf);
		Assert.True(scene.game.GetComponent<TouchControls>().enabled);

		scene.base2.Health = 1;
		Drag(scene, 1, 150, 150, 150, 100);
		Run(scene, "wait 1.5");
		Assert.Equal(Color.green, scene.ui.roundsResults[2].color);
		// Two wins out of three decide the match, so the annihilation phase starts instead of
		// another round.
		Assert.True(scene.ui.annhihilate1.activeSelf);
		Assert.True(scene.ui.mainMenu1.activeSelf);
		Assert.True(scene.base2.Annihilate);
		Assert.Equal(new Vector3(0, 0, -30), Find("wiper").transform.position);

		// Five more shots wear the annihilated base down until its fires show and its holder's
		// animation plays.
		for (int shot = 1; shot <= 5; shot++) {
			Drag(scene, 1, 150, 150, 150, 100);
			Run(scene, "wait 1.5");
		}
		Assert.True(Find("fire2").activeSelf);
		Assert.True(Find("finalFire2").activeSelf);
		Assert.True(Find("holder2").animation.isPlaying);
	}

	[Fact]
	public void AFingerPushesTheShipToItsTarget () {
		Scene scene = Match(3);
		// A touch at (290, 150) is at (14, -10); moving to Y = 190 pushes the ship to z = -6.
		Run(scene, "touch 1 began 290 150", "touch 1 moved 290 190");
		Assert.Equal(new Vector3(14, 0.5f, -6), scene.ship.transform.position);
		// Moving back to Y = 170 and then to Y = 250 (z = 0) brings the ship onto its target.
		Run(scene, "touch 1 moved 290 170", "touch 1 moved 290 250");
		Assert.Equal(scene.ship.targetPos, scene.ship.transform.position);
		Assert.True(scene.ship.TargetReached);
		Run(scene, "touch 2 began 290 230");
		Assert.False(scene.ship.Move);
	}

	[Fact]
	public void PreparingAMatchSetsRoundsAndColoursAndStartsTouchPlayOnceBothConfirm () {
		var scene = new Scene();
		Run(scene, "ui ShowPrepareMenu");
		// Before any choice the three-round button is marked and player 2's light is blue.
		Assert.Equal(Color.black, scene.ui.rounds3.image.color);
		Assert.Equal(Color.blue, Find("light2").light.color);
		Run(scene, "ui SetRounds 5", "ui SetPlayerColor1 1", "ui ConfirmColor 2");
		Assert.Equal(Color.black, scene.ui.rounds5.image.color);
		Assert.Equal(Color.red, Find("crystal1_0").renderer.material.GetColor("_RimColor"));
		// Only player 2 has confirmed, so touch play stays off until player 1 confirms as well.
		Assert.False(scene.game.GetComponent<TouchControls>().enabled);
		Run(scene, "ui ConfirmColor 1");
		Assert.False(scene.ui.prepareUI.activeSelf);
		Assert.True(scene.game.GetComponent<TouchControls>().enabled);
	}

	[Fact]
	public void SettingsShowStatisticsAndToggleGraphicsSoundMusicCreditsAndLight () {
		var scene = new Scene();
		Run(scene, "ui ShowSettingsMenu");
		// A fresh scene has no rounds played, so the shortest time reads "0 sec" and the rounds
		// list is empty.
		Assert.Equal("0 sec", scene.ui.shortestRoundText.GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("", scene.ui.roundsStatsText.GetComponent<UnityEngine.UI.Text>().text);

		Run(scene, "ui ChangeSound", "ui ChangeMusic");
		Assert.Equal(0, AudioListener.volume);
		Assert.True(scene.ui.noSound.activeSelf);
		Assert.True(scene.ui.music.mute);
		Assert.True(scene.ui.noMusic.activeSelf);

		Run(scene, "ui ShowCredits");
		Assert.False(scene.ui.settingsUIContainer.activeSelf);
		Run(scene, "ui SettingsBackButton");
		Assert.True(scene.ui.settingsUIContainer.activeSelf);
		Run(scene, "ui SettingsBackButton", "ui ToggleDirLight");
		Assert.True(scene.ui.mainMenuUI.activeSelf);
		Assert.False(scene.ui.directLight.activeSelf);
		Assert.Equal(Color.black, scene.ui.lightButton.image.color);

		// A separate five-round match is played to one round's end so the statistics have a
		// finished round to show.
		Scene played = Match(5);
		played.base2.Health = 1;
		Drag(played, 1, 150, 150, 150, 100);
		Run(played, "wait 1.5", "ui ShowSettingsMenu");
		Assert.Equal(" 1", played.ui.roundsStatsText.GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("0 min 1 sec", played.ui.longestRoundText.GetComponent<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void TheStudiosLinksOpen () {
		string output = Run(new Scene(), "ui OpenTwitter", "ui OpenFacebook", "ui OpenMinotro", "ui OpenBlog");
		Assert.Contains("open http://www.twitter.com/examplestudio/", output);
		Assert.Contains("open https://www.facebook.com/examplestudio/", output);
		Assert.Contains("open http://studio.example", output);
		Assert.Contains("open http://blog.studio.example", output);
	}

	[Fact]
	public void ShakersSwingAndStopOnTheirCentreAndTheFloorScrolls () {
		var scene = new Scene();
		Transform model = Find("shipModel").transform;
		// Without any match, the ship model is already shaking after 0.2 seconds.
		Run(scene, "wait 0.2");
		Assert.NotEqual(0.5f, model.position.y);
		Run(scene, "wait 2");
		// After a further 2 seconds it is back at its centre, (14, 0.5, -10), and its shaker has
		// turned itself off.
		Assert.Equal(new Vector3(14, 0.5f, -10), model.position);
		Assert.False(model.GetComponent<ShakeObjectLocal>().enabled);

		GameObject holder = Find("holder1");
		holder.GetComponent<ShakeObject>().enabled = true;
		Run(scene, "wait 0.2");
		Assert.NotEqual(0, holder.transform.position.x);
		Run(scene, "wait 0.5");
		// Holder 1 shakes once enabled and comes back to (0, 0, -20) within 0.7 seconds.
		Assert.Equal(new Vector3(0, 0, -20), holder.transform.position);

		float offset = Find("floor").renderer.material.GetTextureOffset("_MainTex").y;
		Run(scene, "wait 1");
		Assert.True(Find("floor").renderer.material.GetTextureOffset("_MainTex").y < offset);
		Run(scene, "wait 2");
		// The floor's offset falls as time passes but is still above -1 after 3 seconds.
		Assert.True(Find("floor").renderer.material.GetTextureOffset("_MainTex").y > -1);
	}

	[Fact]
	public void ADragAlongTheBoardShootsAndAcrossItWallsWhateverItsLength () {
		Scene scene = Match(3);
		// From (-5, -10) to (1, -4) moves 6 along and 6 across; a tie counts as a shot.
		Drag(scene, 1, 100, 150, 160, 210);
		Assert.Equal("a", scene.game.PlacedObjects[0].tag);
		// From x = 5 to x = -1 at z = 5 is purely across, so it raises a wall.
		Drag(scene, 2, 200, 300, 140, 300);
		Assert.Equal("d", scene.game.PlacedObjects[1].tag);
	}

	[Fact]
	public void TooShortDragsTakeThePieceAwayAndGiveTheEnergyBack () {
		Scene scene = Match(3);
		// A 1.5-unit drag along the board first leaves a shot piece.
		Drag(scene, 1, 150, 150, 150, 135);
		Assert.Equal("a", scene.game.PlacedObjects[0].tag);
		Drag(scene, 2, 100, 150, 130, 150);
		Drag(scene, 3, 100, 100, 100, 95);
		Run(scene, "wait 0.1");
		// After 0.1 seconds only that first piece is left: the 3-unit sideways drag and the
		// 0.5-unit drag give no wall and no extra piece.
		Assert.Single(scene.game.PlacedObjects);
		Assert.Equal(0, scene.game.DefenseObjects);
		Assert.Equal(4, scene.game.Energy1);
		// A tap with no move leaves the energy at 4.
		Run(scene, "touch 4 began 100 100", "touch 4 ended 100 100");
		Assert.Equal(4, scene.game.Energy1);
	}

	[Fact]
	public void ABaseIsHeldWithinElevenOfTheCentre () {
		Scene scene = Match(3);
		// Moving to X = 299 would put the base at x = 14.9; it stops at 11, and on the other side
		// X = 1 stops it at -11.
		Run(scene, "touch 1 began 150 50", "touch 1 moved 299 50");
		Assert.Equal(11, scene.base1.transform.position.x);
		Run(scene, "touch 2 began 150 450", "touch 2 moved 1 450", "touch 2 canceled 1 450");
		Assert.Equal(-11, scene.base2.transform.position.x);
	}

	[Theory]
	[InlineData(1, "00100", 2)]
	[InlineData(3, "01110", 1)]
	[InlineData(5, "11111", 0)]
	public void RoundMarkersShowPerRoundCountTheFirstRoundFillsTheFirstShownAndOneWinDecidesOnlyABestOfOne (int rounds, string shown, int first) {
		Scene scene = Match(rounds);
		// The theory data lists the markers shown per match length: the middle one for one round,
		// the middle three for three, all five for five.
		for (int i = 0; i < 5; i++) Assert.Equal(shown[i] == '1', scene.ui.roundsResults[i].enabled);
		scene.base1.Health = 1;
		// Player 2 fires from z = 10 toward base 1, which is left on 1 health, so player 2 wins
		// the first round.
		Drag(scene, 1, 150, 350, 150, 400);
		Run(scene, "wait 1.5");
		Assert.Equal(Color.blue, scene.ui.roundsResults[first].color);
		Assert.Equal(rounds == 1, scene.ui.annhihilate2.activeSelf);
		Assert.Equal(rounds == 1, scene.base1.Annihilate);
		Assert.Equal(rounds == 1, Find("wiper").activeSelf);
		// In a best of one the win starts annihilation with the wiper at z = 30; otherwise the
		// wiper is inactive and stays at z = -20.
		Assert.Equal(rounds == 1 ? 30 : -20, Find("wiper").transform.position.z);
		Assert.Equal(rounds == 1, scene.game.GetComponent<TouchControls>().enabled);
		Run(scene, "ui ShowMainMenu");
		// Returning to the main menu leaves the first marker scaled to 0.4.
		Assert.Equal(new Vector3(0.4f, 0.4f, 0.4f), scene.ui.roundsResults[first].transform.localScale);
	}

	[Fact]
	public void GraphicsCycleThroughThreeLevelsWithTheirIndicators () {
		var scene = new Scene();
		Run(scene, "ui ChangeGraphics");
		// The level starts at 2 in the stub, so the first change wraps round to 0.
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.False(scene.ui.graphics2.activeSelf);
		Run(scene, "ui ChangeGraphics");
		Assert.True(scene.ui.graphics2.activeSelf);
		Assert.False(scene.ui.graphics3.activeSelf);
		Run(scene, "ui ChangeGraphics");
		Assert.True(scene.ui.graphics3.activeSelf);
	}

	[Fact]
	public void TimesAreRoundedHalvesToEvenAndMinutesAreNotCapped () {
		// 3725.6 seconds is 1 h, 2 min and 5.6 sec, shown as 6; SecondsToMin gives 3725 seconds as
		// 62 minutes, and 2.5 seconds rounds to 2.
		Assert.Equal("1 h 2 min 6 sec", TimeCalc.SecondsToMinHour(3725.6f));
		Assert.Equal("62 min 5 sec", TimeCalc.SecondsToMin(3725));
		Assert.Equal("0 min 2 sec", TimeCalc.SecondsToMin(2.5f));
	}
}
