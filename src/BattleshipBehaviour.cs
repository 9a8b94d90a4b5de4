using UnityEngine;

/// <summary>
/// A ship pushed toward its target by one finger: each move brings it as far as the finger came
/// nearer the centre line (z = 0).
/// </summary>
public class BattleshipBehaviour : MonoBehaviour {

	public Vector3 targetPos;
	
	private int touchID;
	private float lastTouchZ;
	private bool move;
	private bool targetReached;
	
	void Update () {
		if (move) {
			foreach (Touch touch in Input.touches) {
				if (touch.fingerId == touchID) {
					switch (touch.phase) {
					case TouchPhase.Moved:
						float touchZ = Mathf.Abs(TouchToPosition.GetWorldPosition(touch.position).z);
						if (touchZ < lastTouchZ) {
							transform.position = Vector3.MoveTowards(transform.position, targetPos, lastTouchZ - touchZ);
						}
						lastTouchZ = touchZ;
						
						if (transform.position == targetPos) {
							targetReached = true;
							move = false;
						}
						break;
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						move = false;
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Assigning a finger starts the move.
	/// </summary>
	public int TouchID {
		get { return touchID; }
		set {
			touchID = value;
			move = true;
		}
	}
	
	public float LastTouchZ {
		get { return lastTouchZ; }
		set { lastTouchZ = value; }
	}
	
	public bool Move {
		get { return move; }
		set { move = value; }
	}
	
	public bool TargetReached {
		get { return targetReached; }
		set { targetReached = value; }
	}
}
