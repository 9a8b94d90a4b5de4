/*
 * Drives one drag-and-release piece spawned by TouchControls with a finger ID and a ground tag.
 * While that finger moves, its raycast point turns the piece and slides a child preview out along
 * local z. On release, the resulting facing picks between two outcomes: attack launches the piece
 * as a projectile, and defense leaves a static blocker. Short drags and cancelled touches destroy
 * the piece, and OnDestroy returns its energy to GameManager.
 */
using UnityEngine;

public class PlaceableObject : MonoBehaviour {

	public GameObject lightSource;

	public GameObject testObject;
	private GameObject testObjInstance;

	public GameObject blockerObj;
	private GameObject blockerInstance;

	private int touchID;
	
	private Vector3 startPos;
	private Vector3 lastPos;
	
	private Vector3 visualPos = Vector3.zero;
	
	private float distance;
	private float forceMultiplier = 1500;
	private bool released = false;

	private string groundTag;

	public GameObject explodeParticle;

	public AudioClip shootSound;
	public AudioClip defenseSound;
	public AudioClip explosionSound;
	public AudioClip collisionSound;
	
	/// <summary>
	/// Any destruction (short drag, cancel or collision) refunds one energy to the pool
	/// TouchControls charged, chosen by groundTag; only pieces tagged as defense lower
	/// DefenseObjects.
	/// </summary>
	void OnDestroy () {
		if (gameObject.tag == "d") {
			GameManager.instance.DefenseObjects--;
		}
		
		GameManager.instance.PlacedObjects.Remove(gameObject);
		
		switch(groundTag) {
		case "grnd1": GameManager.instance.Energy1++;
			break;
		case "grnd2": GameManager.instance.Energy2++;
			break;
		}
	}
	
	void Start () {
		GameManager.instance.PlacedObjects.Add(gameObject);
		
		startPos = transform.position;
		
		testObjInstance = (GameObject)Instantiate(testObject, startPos, Quaternion.identity);
		testObjInstance.transform.parent = gameObject.transform;
	}
	
	void Update () {
		if (Input.touchCount > 0 && !released) {
			LookForTouchState();
		}
	}
	
	private void LookForTouchState () {
		foreach (Touch touch in Input.touches) {
			if (touch.fingerId == touchID) {
				switch(touch.phase) {
				case TouchPhase.Moved:
					// calculate Distance between origin and vertex
					
					GetNewPos(touch.position);
					
					transform.LookAt(lastPos);
				
					distance = Vector3.Distance(startPos, lastPos);
				
					// Drags under 1 unit show nothing; beyond 15 the preview keeps the last length
					// that was set below 15.
					if (distance > 1.0f) {
						PlacementVisuals();
					
						if (distance < 15.0f) {
							visualPos.z = distance;
						}
					}
				
					testObjInstance.transform.localPosition = visualPos;
				
					break;
				case TouchPhase.Ended:
					
					GetNewPos(touch.position);
					
					distance = Vector3.Distance(startPos, lastPos);
				
					ReleaseObject();
					
					break;
				case TouchPhase.Canceled:
					Destroy(gameObject);
					
					break;
				}
			}
		}	
	}
	
	private void GetNewPos (Vector3 newScreenPos) {
		RayHitInfo hitInfo = TouchToPosition.GetRayHitInfo (newScreenPos);
			
		// A miss comes back as Vector3.zero, so lastPos keeps its previous point rather than
		// snapping to the origin.
		if (hitInfo.ObjHitPoint != Vector3.zero) {
			lastPos = hitInfo.ObjHitPoint;
		}
	}
	
	public int TouchID {
		get { return touchID; }
		set { touchID = value; }
	}
	
	public string GroundTag {
		get { return groundTag; }
		set { groundTag = value; }
	}
	
	private void ReleaseObject () {
		released = true;
		
		if (CheckObjectType()) {
			AttackRelease();
		}
		else {
			DefenseRelease();
		}
	}

	private void DefenseRelease () {
		// Defense needs a drag of 5 or more; a drag of 10 puts the preview at z 10 and the blocker
		// halfway, at z 5.
		if (distance >= 5.0f) {
			gameObject.tag = "d";

			blockerInstance = (GameObject)Instantiate(blockerObj, Vector3.zero, transform.rotation);
			blockerInstance.transform.parent = gameObject.transform;
			blockerInstance.transform.localPosition = new Vector3(0,0,visualPos.z/2);
			blockerInstance.transform.localScale = Vector3.one;
			
			blockerInstance.GetComponent<DefenseObject>().ExplosionParticle = explodeParticle;
			
			// Removing the Rigidbody and disabling the collider, line and renderer leaves the
			// piece static and invisible apart from its children.
			Destroy(rigidbody);
			
			collider.enabled = false;
			
			GetComponent<LineRenderer>().enabled = false;
			
			renderer.enabled = false;
			
			GameManager.instance.DefenseObjects++;
			GameManager.instance.PlayAudioShot(defenseSound);
		}
		else {
			Destroy(gameObject);	
		}		
	}

	
	private void AttackRelease () {
		if (distance >= 1.0f) {
			gameObject.tag = "a";
			
			lightSource.SetActive(true);
			
			Destroy(testObjInstance);
			
			// LookAt aimed forward at the drag point, so local back fires the piece away from
			// where the finger pulled, with force 1500.
			Shoot(Vector3.back);
			
			GameManager.instance.PlayAudioShot(shootSound);
		}
		else {
			Destroy(gameObject);	
		}
	}


	private void PlacementVisuals () {
		if (CheckObjectType()) {			
			renderer.enabled = true;
			
			GetComponent<LineRenderer>().SetColors(Color.red, Color.yellow);
			GetComponent<LineRenderer>().SetWidth(1.0f, 0.0f);
		}
		else {
			renderer.enabled = false;
						
			GetComponent<LineRenderer>().SetColors(Color.blue, Color.cyan);
			GetComponent<LineRenderer>().SetWidth(1.0f, 1.0f);
		}
		
		GetComponent<LineRenderer>().SetPosition(0, startPos);
		GetComponent<LineRenderer>().SetPosition(1, testObjInstance.transform.position);
		
		GetComponent<LineRenderer>().enabled = true;
		
	}
	
	/// <summary>
	/// Returns false (defense) only when rotation.w lies strictly between 0.6 and 0.8. Unchanged
	/// facing has w 1 and attacks, a 90 degree turn about one axis with positive w has w near 0.707
	/// and defends, and any negative w attacks.
	/// </summary>
	private bool CheckObjectType () {
		if (transform.rotation.w < 0.8f)
			if (transform.rotation.w > 0.6f)
				return false;
		
		return true;
	}

	
	private void Shoot (Vector3 direction) {
		collider.enabled = true;

		GetComponent<LineRenderer>().enabled = false;
		
		GetComponent<Rigidbody>().AddForce(transform.TransformDirection(direction) * forceMultiplier);
	}
	
	void OnCollisionEnter (Collision col) {
			
			// Only launched attack pieces react: a defense loses one Health and this piece
			// survives, while another attack or a weak point destroys this piece at the first
			// contact.
			if (gameObject.tag == "a") {
				ContactPoint contact = col.contacts[0];
	
				switch (col.collider.tag) {
			
				case "d": col.collider.GetComponent<DefenseObject>().Health--;
					break;
				case "a": CollisionDestroy(contact.point);
					break;
				case "weak": CollisionDestroy(contact.point);
					break;
				default:  GameManager.instance.PlayAudioShot(collisionSound);
					break;
				}
			}
	}

	public void CollisionDestroy (Vector3 particlePos) {
		GameManager.instance.PlayAudio(explosionSound);

		explodeParticle.transform.position = particlePos;
		explodeParticle.SetActive(true);
		// Unparenting lets the particle outlive this object when it sits in this object's
		// hierarchy.
		explodeParticle.transform.parent = null;

		Destroy(gameObject);
	}
}
