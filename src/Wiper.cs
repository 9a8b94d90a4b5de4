/*
 * A sweep that slows time, crosses the field along z and hits whatever it touches. Its objects
 * tagged "a" are destroyed and those tagged "d" lose one health. Each enable aims it 200 units
 * along z toward the other side and sets time to a tenth of normal speed. Update eases time back
 * toward normal while it moves, and it switches itself off on reaching the target z. OnDisable
 * then restores normal time.
 */
using UnityEngine;

public class Wiper : MonoBehaviour {
	
	public GameObject annihilateTarget1;
	public GameObject annihilateTarget2;
	
	private Vector3 targetPos;
	private bool annihilate;
	
	private int sweepDistance = 200;
	private int timeScaleSpeed = 5;
	
	void OnEnable () {
		if (!annihilate) {
			// Set Timescale Slower
			Time.timeScale = 0.1f;
			// set specific target position
			targetPos = transform.position;
			// It sweeps toward the opposite side. From z = 30 the target is -170; from z = -30 it
			// is 170.
			if (transform.position.z > 0) {
				targetPos.z -= sweepDistance;
			} else {
				targetPos.z += sweepDistance;
			}		
		}
	}
	
	void OnDisable () {
		// Change TimeScale back to normal
		Time.timeScale = 1.0f;	
		annihilate = false;
	}
	
	void Update () {
		if (!annihilate) {
			// Time.deltaTime is already scaled here, so both the time recovery and the move start
			// slow and speed up as the time scale rises.
			Time.timeScale = Mathf.Lerp(Time.timeScale, 1.0f, timeScaleSpeed * Time.deltaTime);
			transform.position = Vector3.MoveTowards(transform.position, targetPos, 60f * Time.deltaTime);
			if (transform.position.z == targetPos.z) {
				gameObject.SetActive(false);
			}
		}
	}
	
	void OnTriggerEnter (Collider col) {
		if (col.tag == "a") {
			col.GetComponent<PlaceableObject>().CollisionDestroy(col.transform.position);
		}
		if (col.tag == "d") {
			col.GetComponent<DefenseObject>().Health--;
		}
	}
	
	/// <summary>
	/// Stops the sweep and places the wiper at one of two fixed targets: 1 gives the first, and any
	/// other value gives the second. It stays there until it is switched off, and OnDisable clears
	/// the flag.
	/// </summary>
	public void ToAnnihilateState (int targetNr) {
		annihilate = true;
		
		if (targetNr == 1) {
			transform.position = annihilateTarget1.transform.position;
		} else {
			transform.position = annihilateTarget2.transform.position;
		}
	}
}
