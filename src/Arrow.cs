/*
 * Arrow that sticks into any Enemy or Knight other than its shooter, and is removed on hitting the
 * battle ground or after five seconds.
 */
using UnityEngine;

public class Arrow : MonoBehaviour 
{
	[HideInInspector]
	public GameObject arrowOwner;

	void Start () {
			Destroy (gameObject,5f);
	}

	void OnTriggerEnter(Collider other){

		if(other.gameObject.tag == "Enemy" || other.gameObject.tag == "Knight"){
			if(other.gameObject != arrowOwner){
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				GetComponent<Rigidbody>().isKinematic =true;
				transform.parent = other.gameObject.transform;
			}

		}
		if (other.gameObject.tag == "Battle ground") {
			Destroy (gameObject);
		}
	}
}
