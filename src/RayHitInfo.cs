/*
 * Holds one raycast result (hit point, collider tag and hit object), filled by
 * TouchToPosition.GetRayHitInfo.
 */
using UnityEngine;

public class RayHitInfo {
	
	private string objTag;
	
	private Vector3 objHitPoint;

	private GameObject hitObject;
	public GameObject HitObject {
		get { return hitObject; }
		set { hitObject = value; }
	}
	public string ObjTag {
		get { return objTag; }
		set { objTag = value; }
	}
	public Vector3 ObjHitPoint {
		get { return objHitPoint; }
		set { objHitPoint = value; }
	}
}
