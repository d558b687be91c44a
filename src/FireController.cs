/*
 * Fires arrows for a Shooter-driven unit when the animator's Attacking flag is set and the current
 * animation loop is at least 95% through. shoot spawns a visual arrow and a physical arrow, both
 * owned by this object, and blocks further shots for fireRate seconds. The next LateUpdate pushes
 * the physical arrow toward the Shooter's current target, with a force scaled by distance. In tank
 * mode, a 10-unit forward raycast must hit something not tagged gunShop, and its result sets the
 * shared behiendTheHouse flag.
 */
using UnityEngine;
using System.Collections;


public class FireController : MonoBehaviour {

	public GameObject arrow;
    public Transform arrowSpawner;
	public GameObject animationArrow;
	public float fireRate;
	bool shooting;
	bool addArrowForce;
	GameObject newArrow;
	GameObject bullet;
	float shootingForce;
	Animator animator;
	RaycastHit hit;
	RaycastHit lefthit;
	RaycastHit ritehit;
	RaycastHit backhit;
	Ray ray;
	[HideInInspector]
	public Vector3 frontoffSets;
	[HideInInspector]
	public Vector3 leftoffSets;
	[HideInInspector]
	public Vector3 riteoffSets;
	[HideInInspector]
	public Vector3 backoffSets;

	public bool amITank;

    /// <summary>
    /// Static, so every instance writes the same flag, and the last one to write it in a frame
    /// decides its value.
    /// </summary>
    public static bool behiendTheHouse = false;
	// Use this for initialization
	void Start () {
		behiendTheHouse = false;
		animator = GetComponent<Animator> ();
	
	}
	
	// Update is called once per frame
	void Update () {

		if (amITank) {
			
			Vector3 fwd = arrowSpawner.TransformDirection (Vector3.forward * 10);
			Debug.DrawRay (arrowSpawner.position + frontoffSets, fwd, Color.red);
			// When the ray hits nothing, behiendTheHouse keeps its previous value and no shot is
			// fired.
			if (Physics.Raycast (arrowSpawner.position + frontoffSets, fwd, out hit, 10)) {

				// normalizedTime % 1 keeps only the progress within the current loop, e.g. 2.96
				// gives 0.96, which passes.
				if (animator.GetBool ("Attacking") && animator.GetCurrentAnimatorStateInfo (0).normalizedTime % 1 >= 0.95f && !shooting && hit.collider.tag != "gunShop") {
					behiendTheHouse = false;
					StartCoroutine (shoot ());
				} else {
					behiendTheHouse = true;
				}
			}


		} else {
			if (animator.GetBool ("Attacking")) {
				if (animator.GetCurrentAnimatorStateInfo (0).normalizedTime % 1 >= 0.95f && !shooting) {

					StartCoroutine (shoot ());

				}
			}
		}

	}

	void LateUpdate(){
		if (addArrowForce) {
					
			if (gameObject != null && GetComponent<Shooter> ().currentTarget != null && newArrow != null && arrowSpawner != null) {
				shootingForce = Vector3.Distance (transform.position, GetComponent<Shooter> ().currentTarget.transform.position);
				// Example: a target 10 units away at the same height gets a local force of (0,
				// 120, 1050); each unit the target sits above the shooter adds 45 upward.
				newArrow.GetComponent<Rigidbody> ().AddForce (transform.TransformDirection (new Vector3 (0, (shootingForce * 12) + ((GetComponent<Shooter> ().currentTarget.transform.position.y - transform.position.y) * 45), (shootingForce * 105))));
			
				// Cleared only when every reference is present, so a missing target keeps the push
				// pending for later frames.
				addArrowForce = false;
			}

		}

	}

	IEnumerator shoot() {
		shooting = true;
		bullet =Instantiate (animationArrow, arrowSpawner.position, arrowSpawner.rotation) as GameObject;
		bullet.GetComponent<bulletCollision>().arrowOwner = gameObject;
		
		newArrow = Instantiate (arrow, arrowSpawner.position, arrowSpawner.rotation) as GameObject;
		newArrow.GetComponent<Arrow>().arrowOwner = gameObject;

		addArrowForce = true;


		yield return new WaitForSeconds(fireRate);
		shooting = false;
		
	}
}
