/*
 * Swings the object's world position back and forth along one axis around where it stood when
 * enabled. Each frame, Lerp closes the fraction speed * deltaTime of the gap to startPos + range
 * or startPos - range. The target flips once the position is within 0.1 of it, and with autoStop
 * the component resets and disables itself after stopAfterTime seconds.
 */
using UnityEngine;

public class ShakeObject : MonoBehaviour {

	public bool shake;
	public float speed;
	public float range;
	public int onAxis = (int) eAxis.y;
	
	public bool autoStop;
	public float stopAfterTime = 1.0f;
	
	private Vector3 startPos;
	private Vector3 newPos;
	
	
	/// <summary>
	/// True while heading to the positive extreme, false while heading to the negative one.
	/// </summary>
	private bool reached = true;
	
	private void OnEnable() {
		startPos = transform.position;
		newPos = startPos;
		
		if (autoStop) {
			Invoke("StopShakingDisable", stopAfterTime);
		}
	}
	
	private void Update () {
		if (shake) {
			ShakeCode();
		}
	}
	
	private void ShakeCode () {
		// An onAxis outside 1 to 3 matches no case and leaves the object still. With speed 5 at 50
		// frames per second, each step covers 10 percent of the remaining gap.
		switch (onAxis) {
		case (int) eAxis.x:

			if (reached) {
				newPos.x = startPos.x + range;
				
				transform.position = Vector3.Lerp(transform.position, newPos, speed * Time.deltaTime);
				
				if (Mathf.Abs(transform.position.x - (startPos.x + range)) < 0.1f) {
					reached = false;
				}
			}

			else {
				newPos.x = startPos.x - range;
				
				transform.position = Vector3.Lerp(transform.position, newPos, speed * Time.deltaTime);
				
				if (Mathf.Abs(transform.position.x - (startPos.x - range)) < 0.1f) {
					reached = true;
				}				
			}

			break;

		case (int) eAxis.y:

			if (reached) {
				newPos.y = startPos.y + range;
				
				transform.position = Vector3.Lerp(transform.position, newPos, speed * Time.deltaTime);
				
				if (Mathf.Abs(transform.position.y - (startPos.y + range)) < 0.1f) {
					reached = false;
				}
			}

			else {

				newPos.y = startPos.y - range;
				
				transform.position = Vector3.Lerp(transform.position, newPos, speed * Time.deltaTime);
				
				if (Mathf.Abs(transform.position.y - (startPos.y - range)) < 0.1f) {
					reached = true;
				}
			}

			break;

		case (int) eAxis.z:

			if (reached) {
				newPos.z = startPos.z + range;
				
				transform.position = Vector3.Lerp(transform.position, newPos, speed * Time.deltaTime);
				
				if (Mathf.Abs(transform.position.z - (startPos.z + range)) < 0.1f) {
					reached = false;
				}
			}

			else {

				newPos.z = startPos.z - range;
				
				transform.position = Vector3.Lerp(transform.position, newPos, speed * Time.deltaTime);
				
				if (Mathf.Abs(transform.position.z - (startPos.z - range)) < 0.1f) {
					reached = true;
				}
			}

			break;
		}
	}

	/// <summary>
	/// Snaps back to startPos before disabling, so the object ends where it began.
	/// </summary>
	public void StopShakingDisable() {
		transform.position = startPos;
		GetComponent<ShakeObject>().enabled = false;
	}
	
	public bool Shake {
		get { return shake; }
		set {
			// Snapping to startPos on every change means starting or stopping never leaves the
			// object mid-swing.
			transform.position = startPos;
			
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
			// Resetting newPos clears the offset left on the previous axis, which would otherwise
			// stay in every later target.
			newPos = startPos;
			
			onAxis = value;
		}
	}

    enum eAxis
    {
        x = 1, y = 2, z = 3
    }
}
