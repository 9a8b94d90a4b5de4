/*
 * Casts a ray from the main camera through a screen point, reaching at most 500 units and hitting
 * layer 8 only (mask 1 << 8). Both helpers report a miss as Vector3.zero, so a hit exactly at the
 * origin looks like a miss.
 */
using UnityEngine;

public class TouchToPosition : MonoBehaviour {

	public static Vector3 GetWorldPosition (Vector3 touchPos) {
		Ray touchRay = Camera.main.ScreenPointToRay (touchPos);
			
		RaycastHit touchHit;
			
		if (Physics.Raycast (touchRay, out touchHit, 500.0f, 1 << 8)) {
			return touchHit.point;
		}
		else {
			return Vector3.zero;
		}
	}
		
	public static RayHitInfo GetRayHitInfo (Vector3 touchPos) {
		Ray touchRay = Camera.main.ScreenPointToRay (touchPos);
			
		RaycastHit touchHit;
			
		RayHitInfo rayHitInfo = new RayHitInfo();
			
		if (Physics.Raycast (touchRay, out touchHit, 500.0f, 1 << 8)) {
			rayHitInfo.ObjHitPoint = touchHit.point;
			rayHitInfo.ObjTag = touchHit.collider.tag;
			
			rayHitInfo.HitObject = touchHit.collider.gameObject;
			
			return rayHitInfo;
		}
		else {
			rayHitInfo.ObjHitPoint = Vector3.zero;
			// On a miss the tag is empty and the object is null, so callers must check the hit
			// point before using them.
			rayHitInfo.ObjTag = string.Empty;
			rayHitInfo.HitObject = null;

			return rayHitInfo;
		}
	}
}
