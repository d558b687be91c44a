using UnityEngine;

public class AnimalController : MonoBehaviour {

	public int lives;
	public GameObject dieEffect;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Death runs from Update, so the kill takes effect on the next frame after lives drop
		// below one.
		if(lives < 1){
			TimeController.animalCounter++;
			// Each kill adds 0.4 to the player's blood life.
			PlayerHealthSystem.bloodLife += 0.4f;
			GameObject effectOfHit = Instantiate(dieEffect,transform.position,transform.rotation) as GameObject;
			// This needs an object named GameManager in the scene, or the call throws.
			effectOfHit.transform.parent = GameObject.Find("GameManager").transform;

			Destroy(gameObject);
		}
	}

}
