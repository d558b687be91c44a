/*
 * Makes a NavMesh agent chase the object tagged Player at speed 20 when 100 or more units away and
 * 10 when nearer, and switches the Animator's isRunning flag as it stops or moves.
 */
using UnityEngine;
public class lookAtPlayer : MonoBehaviour
{
	GameObject target;
	NavMeshAgent agent;
	float distance;
	bool check;

	// Use this for initialization
	void Start()
	{
		check = false;
		agent = transform.GetComponent<NavMeshAgent>();
	} // Start

	// Update is called once per frame
	void Update()
	{
		lookTowardsPlayer();
		if (target)
		{
			agent.SetDestination(target.transform.position);
			if (Vector3.Distance(transform.position, target.transform.position) >= 100)
			{
				agent.speed = 20f;
			}
			else
			{
				agent.speed = 10f;
			}
			if (Vector3.Distance(transform.position, target.transform.position) <= agent.stoppingDistance)
			{
				if (Vector3.Distance(transform.position, target.transform.position) > 10)
				{
					transform.LookAt(target.transform);
				}
				// check stops isRunning from being set false every frame while stopped; moving
				// again clears it.
				if (!check) {
					check = true;
					transform.GetComponent<Animator> ().SetBool ("isRunning", false);
				}

			} else {
				check = false;
				transform.GetComponent<Animator> ().SetBool ("isRunning", true);
			}
		}
	} // Update

	void lookTowardsPlayer()
	{
		// Only an inactive target is kept without a new search; a missing or active one is looked
		// up again each frame.
		if (target == null || target.activeSelf)
		{
			target = GameObject.FindWithTag("Player");
		}
	} // lookTowardsPlayer
} // class
