/*
 * Runs the player's melee fighting. Punch, Punch2 and Kick choose which limb collider is on, play
 * the attack animation and sound, and turn the player toward currentTarget when it is within 4
 * units. Collisions reaching OnCollisionEnter deal damage to Enemy or animal objects while the
 * player's animator is in a state tagged Action. Each frame, Update refreshes currentTarget from
 * the objects tagged attackTag and plays the player's hit reaction when that target is attacking
 * and reports a hit.
 */
using UnityEngine;

public class FightController : MonoBehaviour
{

	public GameObject Player;
	public GameObject rightHand;
	public GameObject leftHand;
	public GameObject foot;
	public GameObject byteEffect;
	AudioSource audio;
	public AudioClip punchSound;
	public AudioClip kickSound;
	public AudioClip reactSound;
	public string attackTag;
	[HideInInspector]
	public Transform currentTarget;
	GameObject[] Targets;
	GameObject gameManager;

	void Start ()
	{
		audio = GetComponent<AudioSource>();
	
	}
	

	void Update (){
		findCurrentTarget ();
		if (currentTarget) {
			// The reaction needs four conditions at once: the target's base-layer state is named
			// Attacking, the player's is tagged idle, the target's Shooter reports the player hit,
			// and no rifle is picked.
			if (currentTarget.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Attacking")) {
				if (Player.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsTag ("idle") && currentTarget.GetComponent<Shooter> ().isPlayerHitted && !CustomContoller.isRiflePicked) {
					currentTarget.GetComponent<AudioSource> ().PlayOneShot (punchSound);
					Player.GetComponent<Animator> ().Play ("React");
					Player.GetComponent<AudioSource> ().PlayOneShot (reactSound);
				}

			}
		}
		
	}


	void OnCollisionEnter(Collision col){
		if (col.collider.tag == "Enemy") {
			if (Player.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsTag ("Action")) 
			{
				foreach (ContactPoint point in col.contacts)
				{
					// One hit effect per contact point, parented under the object named
					// GameManager, which must exist because Find runs each time.
					GameObject effectOfHit = Instantiate(byteEffect,point.point,col.collider.transform.rotation) as GameObject;
					effectOfHit.transform.parent = GameObject.Find("GameManager").transform;
				}
				col.collider.GetComponent<Animator>().Play("React");
				audio.PlayOneShot (reactSound);
				// Enemies lose 7 lives per qualifying collision and animals 5; AnimalController
				// removes an animal once its lives fall below 1.
				col.collider.GetComponent<Shooter>().lives -= 7;
			}
		}

		if (col.collider.tag == "animal") {
			if (Player.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsTag ("Action")) 
			{
				foreach (ContactPoint point in col.contacts)
				{
					GameObject effectOfHit = Instantiate(byteEffect,point.point,col.collider.transform.rotation) as GameObject;
					effectOfHit.transform.parent = GameObject.Find("GameManager").transform;
				}
				col.collider.GetComponent<AnimalController>().lives -= 5;

			}
		}
	}

	/// <summary>
	/// isWolf only changes the aim height: the player looks 0.35 below the target normally and 1.7
	/// above it for a wolf.
	/// </summary>
	public void Punch(bool isWolf) {
            rightHand.GetComponent<CapsuleCollider>().enabled = true;
            leftHand.GetComponent<CapsuleCollider>().enabled = false;
            foot.GetComponent<CapsuleCollider>().enabled = false;
		
		Player.GetComponent<Animator>().Play ("Attacking");

		// Uses currentTarget as last set by Update; a target beyond 4 units leaves the player's
		// facing unchanged.
		if (currentTarget && Vector3.Distance(Player.transform.position , currentTarget.position) <4) {
			if(!isWolf){
                Player.transform.LookAt(new Vector3(currentTarget.transform.position.x, currentTarget.transform.position.y - 0.35f, currentTarget.transform.position.z));
            }
            else
            {
                Player.transform.LookAt(new Vector3(currentTarget.transform.position.x, currentTarget.transform.position.y + 1.7f, currentTarget.transform.position.z));
            }		
		}
		audio.PlayOneShot (punchSound);
	}

    /// <summary>
    /// With isWolf true the limb colliders are left as they were, so whichever one the last attack
    /// enabled stays on.
    /// </summary>
    public void Punch2(bool isWolf)
    {
            if (!isWolf)
            {
                leftHand.GetComponent<CapsuleCollider>().enabled = true;
                rightHand.GetComponent<CapsuleCollider>().enabled = false;
                foot.GetComponent<CapsuleCollider>().enabled = false;
            }
        Player.GetComponent<Animator>().Play("Punch2");
        audio.PlayOneShot(punchSound);
        if (currentTarget && Vector3.Distance(Player.transform.position, currentTarget.position) < 4)
        {
            if (!isWolf)
            {
                Player.transform.LookAt(new Vector3(currentTarget.transform.position.x, currentTarget.transform.position.y - 0.35f, currentTarget.transform.position.z));
            }
            else
            {
                Player.transform.LookAt(new Vector3(currentTarget.transform.position.x, currentTarget.transform.position.y + 1.7f, currentTarget.transform.position.z));
            }
        }
    }


    public void Kick() {
        foot.GetComponent<CapsuleCollider>().enabled = true;
        leftHand.GetComponent<CapsuleCollider>().enabled = false;
        rightHand.GetComponent<CapsuleCollider>().enabled = false;
        Player.GetComponent<Animator>().Play ("Kick");
		audio.PlayOneShot (kickSound);
		// Kick has no wolf case and always aims 0.35 below the target.
		if (currentTarget && Vector3.Distance(Player.transform.position , currentTarget.position) <4) {
			Player.transform.LookAt(new Vector3(currentTarget.transform.position.x ,currentTarget.transform.position.y-0.35f,currentTarget.transform.position.z));
		}
	}

	/// <summary>
	/// A current target within 5 units is kept. Otherwise, each object closer than all earlier ones
	/// in the scan replaces it, until one within 5 units is taken. Example: with the current target
	/// 8 away and objects at 4.5 then 2 in scan order, the one at 4.5 is chosen and kept.
	/// </summary>
	void findCurrentTarget() {
		Targets = GameObject.FindGameObjectsWithTag (attackTag);
		float distance = Mathf.Infinity;
		foreach(GameObject g in Targets){
			if(Vector3.Distance(Player.transform.position , g.transform.position)< distance && g != null){
				distance = Vector3.Distance(Player.transform.position , g.transform.position);
				if(currentTarget == null){
					currentTarget = g.transform;
				}
				else if (currentTarget != null) {
					if(Vector3.Distance(Player.transform.position , currentTarget.position) > 5f){
							currentTarget = g.transform;
					}

				}
			
			}
		}
	}
}
