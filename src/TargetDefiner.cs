using UnityEngine;

public class TargetDefiner : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance.
    /// </summary>
    public static GameObject target;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
		if (target != null) {
			print (target.name);
		}

    }

    void OnTriggerEnter(Collider other)
    {

        // The first "ene1" object is kept until any other tag enters, which clears it.
        if (other.tag == "ene1")
        {
			if (target == null) {
				target = other.gameObject;
			}
        }
        else
        {
            target = null;
        }

    }
}
