/*
 * Destroys its object 0.8 seconds after a collision with anything tagged Bullet.
 */
using UnityEngine;

public class CollisionDetection : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	}
	
	void OnCollisionEnter (Collision collision)
	{
		if( collision.collider.tag == "Bullet" ){


		Destroy (gameObject, 0.8f);
	    
		}
	}
}
