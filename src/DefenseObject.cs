using UnityEngine;

/// <summary>
/// The blocker of a raised wall: each hit wears it down, and worn out it explodes and takes its
/// carrier piece along.
/// </summary>
public class DefenseObject : MonoBehaviour {

	private int health = 3;
	private GameObject explosionParticle;
	
	public int Health {
		get { return health; }
		set {
			health = value;
			// The particle is unparented before the carrier goes, whose OnDestroy counts the wall
			// off and gives its energy back.
			if (health == 0) {
				explosionParticle.transform.position = transform.position;
				explosionParticle.SetActive(true);
				explosionParticle.transform.parent = null;
				
				Destroy(transform.parent.gameObject);
			}
		}
	}
	
	public GameObject ExplosionParticle {
		get { return explosionParticle; }
		set { explosionParticle = value; }
	}
}
