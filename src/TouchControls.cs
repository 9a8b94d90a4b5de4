/*
 * Starts every touch interaction: on each new touch it raycasts the screen point and dispatches on
 * the hit collider's tag. Weak points and ships are handed the finger ID to follow themselves.
 * Ground tiles grnd1 and grnd2 each spend one unit from their own GameManager energy pool to spawn
 * a PlaceableObject bound to that finger, which refunds the unit when destroyed.
 */
using UnityEngine;

public class TouchControls : MonoBehaviour {

	public GameObject placeableObject;
	private GameObject placeObjInstance;
	
	public AudioClip placeSound;
	public AudioClip noPlaceSound;
	
	void Start () {

	}
	
	void Update () {
		
		if (Input.touchCount > 0) {
			foreach (Touch touch in Input.touches) {
				switch (touch.phase) {
				case TouchPhase.Began: 
					ChooseAction(touch.position, touch.fingerId);
					break;
				}
					
			}
		}
	}
	
	private void ChooseAction (Vector3 screenPos, int touchID) {
			
		RayHitInfo hitInfo = TouchToPosition.GetRayHitInfo (screenPos);
			
		// A zero hit point is the raycast's miss value, so touches that hit nothing do nothing.
		if (hitInfo.ObjHitPoint != Vector3.zero) {
			switch (hitInfo.ObjTag) {
			case "weak": MoveWeakPoint(touchID, hitInfo.HitObject);
				break;
			case "grnd1":

				if (GameManager.instance.Energy1 > 0) {
					audio.PlayOneShot(placeSound);
					GameManager.instance.Energy1--;
					Placement (hitInfo.ObjHitPoint, touchID, hitInfo.ObjTag);
				}
				else {
					audio.PlayOneShot(noPlaceSound);
				}

				break;
			case "grnd2":

				if (GameManager.instance.Energy2 > 0) {
					audio.PlayOneShot(placeSound);
					GameManager.instance.Energy2--;
					Placement (hitInfo.ObjHitPoint, touchID, hitInfo.ObjTag);
				}
				else {
					audio.PlayOneShot(noPlaceSound);
				}

				break;
			case "ship":

				// A ship takes the finger only while it is neither moving nor at its target;
				// LastTouchZ stores the absolute world z under the touch.
				if (!hitInfo.HitObject.GetComponent<BattleshipBehaviour>().Move && !hitInfo.HitObject.GetComponent<BattleshipBehaviour>().TargetReached) {
					hitInfo.HitObject.GetComponent<BattleshipBehaviour>().TouchID = touchID;
					
					hitInfo.HitObject.GetComponent<BattleshipBehaviour>().LastTouchZ = Mathf.Abs(TouchToPosition.GetWorldPosition(screenPos).z);
				}
				break;
			}
		}
	}
	
	private void MoveWeakPoint (int touchID, GameObject weakpoint) {
		weakpoint.GetComponent<WeakpointBehaviour>().TouchID = touchID;
	}
	
	public void Placement (Vector3 spawnPos, int touchID, string hitObjTag) {
		placeObjInstance = (GameObject)Instantiate(placeableObject, spawnPos, Quaternion.identity);
		
		placeObjInstance.GetComponent<PlaceableObject>().TouchID = touchID;
		placeObjInstance.GetComponent<PlaceableObject>().GroundTag = hitObjTag;
	}
}
