/*
 * Fires a bullet from the spawner at 100 units per second along this object's forward axis when
 * Return is pressed, allowing at most one shot per half second.
 */
using UnityEngine;

public class EnemybulletShooter : MonoBehaviour
{
	
	public Transform spawner;
	public Transform bullet;

	float timetofire;
	// Use this for initialization
	void Start () {
		timetofire = Time.time;

	}
	
	// Update is called once per frame
	void Update () {
		if ((Input.GetKeyDown ("return")) && (timetofire + 0.5f < Time.time)) {
			
			GameObject newBullet =  (GameObject)Instantiate (bullet.gameObject, spawner.transform.position, spawner.transform.rotation) ;
			newBullet.GetComponent<Rigidbody> ().velocity = this.transform.forward * 100;
			timetofire = Time.time;
			
		}
	
	}
}
