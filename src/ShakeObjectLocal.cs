/*
 * Performs the same swing as ShakeObject but on localPosition, so the oscillation is relative to
 * the parent and follows it as it moves. OnEnable captures the local start point, and Update Lerps
 * toward startPos plus or minus range on the chosen axis, flipping direction within 0.1 of each
 * extreme. With autoStop, a reset-and-disable is scheduled.
 */
using UnityEngine;

public class ShakeObjectLocal : MonoBehaviour {

	public bool shake;
	public float speed;
	public float range;
	public int onAxis = (int) eAxis.y;
	
	public bool autoStop;
	public float stopAfterTime = 1.0f;
	
	private Vector3 startPos;
	private Vector3 newPos;
	
	
	/// <summary>
	/// Direction flag: true aims at startPos + range and false at startPos - range; starting true
	/// makes the first move go positive.
	/// </summary>
	private bool reached = true;
	
	private void OnEnable() {
		startPos = transform.localPosition;
		newPos = startPos;
		
		if (autoStop) {
			// Invoke calls the method by name, so renaming StopShakingDisable silently stops
			// autoStop from working.
			Invoke("StopShakingDisable", stopAfterTime);
		}
	}
	
	private void Update () {
		if (shake) {
			ShakeCode();
		}
	}
	
	private void ShakeCode () {
		// Values other than 1, 2 or 3 fall through every case, so nothing moves. If speed *
		// deltaTime reaches 1, Lerp lands on the extreme in one frame and the direction flips
		// every frame.
		switch (onAxis) {
		case (int) eAxis.x:
			
			if (reached) {
				newPos.x = startPos.x + range;
				
				transform.localPosition = Vector3.Lerp(transform.localPosition, newPos, speed * Time.deltaTime);
				
				if (Mathf.Abs(transform.localPosition.x - (startPos.x + range)) < 0.1f) {
					reached = false;
				}
			}
			
			else {
				newPos.x = startPos.x - range;
				
				transform.localPosition = Vector3.Lerp(transform.localPosition, newPos, speed * Time.deltaTime);
				
				if (Mathf.Abs(transform.localPosition.x - (startPos.x - range)) < 0.1f) {
					reached = true;
				}				
			}
			
			break;
			
		case (int) eAxis.y:
			
			if (reached) {
				newPos.y = startPos.y + range;
				
				transform.localPosition = Vector3.Lerp(transform.localPosition, newPos, speed * Time.deltaTime);
				
				if (Mathf.Abs(transform.localPosition.y - (startPos.y + range)) < 0.1f) {
					reached = false;
				}
			}
			
			else {
				
				newPos.y = startPos.y - range;
				
				transform.localPosition = Vector3.Lerp(transform.localPosition, newPos, speed * Time.deltaTime);
				
				if (Mathf.Abs(transform.localPosition.y - (startPos.y - range)) < 0.1f) {
					reached = true;
				}
			}
			
			break;
			
		case (int) eAxis.z:
			
			if (reached) {
				newPos.z = startPos.z + range;
				
				transform.localPosition = Vector3.Lerp(transform.localPosition, newPos, speed * Time.deltaTime);
				
				if (Mathf.Abs(transform.localPosition.z - (startPos.z + range)) < 0.1f) {
					reached = false;
				}
			}
			
			else {
				
				newPos.z = startPos.z - range;
				
				transform.localPosition = Vector3.Lerp(transform.localPosition, newPos, speed * Time.deltaTime);
				
				if (Mathf.Abs(transform.localPosition.z - (startPos.z - range)) < 0.1f) {
					reached = true;
				}
			}
			
			break;
		}
	}
	
	public void StopShakingDisable() {
		transform.localPosition = startPos;
		GetComponent<ShakeObjectLocal>().enabled = false;
	}
	
	public bool Shake {
		get { return shake; }
		set {
			// This setter and StopShakingDisable both return to startPos, so the object rests at
			// its captured local position whenever shaking stops.
			transform.localPosition = startPos;
			
			shake = value;
		}
	}
	
	public float Speed {
		get { return speed; }
		set { speed = value; }
	}
	public float Range {
		get { return range; }
		set { range = value; }
	}
	public int OnAxis {
		get { return onAxis; }
		set {
			newPos = startPos;
			
			onAxis = value;
		}
	}

    enum eAxis
    {
        x = 1, y = 2, z = 3
    }
}
