// Replacement of the outside screen-fade script: one full-screen overlay colour whose alpha runs over
// time; drawing it is the renderer's, so the colour is only kept where the example can print it.
using UnityEngine;

public class CameraFade : MonoBehaviour {

	private static CameraFade fader;

	public Color overlay;
	private float fromAlpha;
	private float toAlpha;
	private float duration;
	private float delay;
	private float elapsed;

	/// <summary>
	/// After the delay, the overlay's alpha runs over the duration from the colour to clear (fade in)
	/// or from clear to the colour.
	/// </summary>
	public static void StartAlphaFade (Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay) {
		if (fader == null) {
			fader = new GameObject("CameraFade").AddComponent<CameraFade>();
		}
		fader.fromAlpha = isFadeIn ? newScreenOverlayColor.a : 0;
		fader.toAlpha = isFadeIn ? 0 : newScreenOverlayColor.a;
		fader.duration = fadeDuration;
		fader.delay = fadeDelay;
		fader.elapsed = 0;
		fader.overlay = newScreenOverlayColor;
		fader.overlay.a = fader.fromAlpha;
	}

	void Update () {
		elapsed += Time.deltaTime;
		if (elapsed >= delay) {
			overlay.a = duration > 0 ? Mathf.Lerp(fromAlpha, toAlpha, (elapsed - delay) / duration) : toAlpha;
		}
	}
}
