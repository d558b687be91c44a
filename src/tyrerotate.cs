using UnityEngine;

public class tyrerotate : MonoBehaviour
{

	// Use this for initialization
	void Start() {

	}

	// Update is called once per frame
	void Update() { 
		// Rotation is per frame, not per second, so the spin speed depends on frame rate.
		transform.Rotate(9f, 0f, 0f);	
	}
}
