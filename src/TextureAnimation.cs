/*
 * Scrolls the renderer's main texture downward at 0.5 offset units per second, resetting to 0 once
 * the offset passes -1.
 */
using UnityEngine;

public class TextureAnimation : MonoBehaviour {

	private Vector2 textureOffset;
	private float offsetSpeed = 0.5f;
	
	private void Update () {
		if (Mathf.Abs(textureOffset.y) > 1.0f) {
			textureOffset.y = 0.0f;
		}
		
		textureOffset.y = textureOffset.y - offsetSpeed * Time.deltaTime;
		
		renderer.material.SetTextureOffset ("_MainTex", textureOffset);
	}
}
