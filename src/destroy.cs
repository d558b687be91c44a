using UnityEngine;

/// <summary>
/// Removes the object 3 seconds after it starts.
/// </summary>
public class destroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Destroy (this.gameObject,3.0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
