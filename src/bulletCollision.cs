/*
 * Flies a projectile forward each frame, destroying it after five seconds or on entering a Player-
 * or Knight-tagged collider other than arrowOwner.
 */
using UnityEngine;

public class bulletCollision : MonoBehaviour {
	private GameObject scene;
	private GameObject Playercam;
	[HideInInspector]
	public GameObject arrowOwner;
	// Use this for initialization
	void Start () {
		scene = GameObject.Find  ("Pakistan");
		Destroy (this.gameObject, 5.0f);
	}
	
	// Update is called once per frame
	void Update () {
		// Moves ten units per frame along its own forward axis.
		transform.Translate(Vector3.forward*10.0f);
	}
	
	void OnTriggerEnter(Collider other){
		
		
		if (other.gameObject.tag == "Player" || other.gameObject.tag == "Knight") {
			if (other.gameObject != arrowOwner) {
				Destroy (this.gameObject);
			}

		}
	}
}
