/*
 * Fires the player's rifle by raycast. Each frame, Update casts a 250-unit ray from the bullet
 * spawner and stores what it hit and where. Shoot spawns the bullet and muzzle effects and uses
 * that stored hit to damage an Enemy. Entering a trigger tagged des sets the shared isDone flag
 * and destroys that trigger, and Start resets both static flags to false.
 */
using UnityEngine;

public class PLayerFireController : MonoBehaviour
{

    RaycastHit hit;
    RaycastHit lefthit;
    RaycastHit ritehit;
    RaycastHit backhit;
    Ray ray;
    [HideInInspector]
    public Vector3 frontoffSets;
    [HideInInspector]
    public Vector3 leftoffSets;
    [HideInInspector]
    public Vector3 riteoffSets;
    [HideInInspector]
    public Vector3 backoffSets;

    GameObject target;
    GameObject hitClone;
    Vector3 hitPoint;
    public static bool isRiflePicked = false;
    public GameObject bullet;
    [HideInInspector]
    public GameObject bulletClone;
    public GameObject ignition;
    [HideInInspector]
    public GameObject ignitionClone;
    public GameObject hitParticle;
    public GameObject dustParticle;
    public Transform bulletSpawner;
    public Transform ignitionPos;
    public float damage;


    public GameObject[] robots;
	// Use this for initialization
	void Start ()
	{
        isRiflePicked = false;
        isDone = false;
	}
	
	// Update is called once per frame
	void Update ()
	{

        if (target != null)
        {
            print(target.name);
        }
        // Raycast to 250 units each frame; target is cleared when the ray hits nothing.
        Vector3 fwd = bulletSpawner.TransformDirection(Vector3.forward * 250);
        Debug.DrawRay(bulletSpawner.position + frontoffSets, fwd, Color.red);
        if (Physics.Raycast(bulletSpawner.position + frontoffSets, fwd, out hit, 250))
        {

            // hit.point is stored with the target so Shoot can place the hit particle on the
            // struck surface.
            target = hit.collider.gameObject;
            hitPoint = hit.point;
        }
        else
        {
            target = null;
        }
       
    }
    /// <summary>
    /// Static and shared by every instance; only a des trigger sets it true.
    /// </summary>
    public static bool isDone;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "des")
        {
            isDone = true;
            Destroy(other.gameObject);
        }
    }

     void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "door")
        {

           
        }
    }
    public void Shoot() {
		// The bullet appears 2 units ahead of the spawner, but damage comes only from the target
		// stored by the last Update.
		bulletClone =(GameObject)Instantiate (bullet, bulletSpawner.position + bulletSpawner.forward*2, bulletSpawner.rotation) ;
		ignitionClone = (GameObject)Instantiate (ignition, bulletSpawner.position, bulletSpawner.rotation);
        if (target != null && target.tag == "Enemy")
        {
            hitClone = Instantiate(hitParticle, hitPoint , target.transform.rotation) as GameObject;
            target.GetComponent<Animator>().Play("React");

            // An Enemy marked as a player helper still gets the hit effect and React animation but
            // takes no damage.
            if (!target.GetComponent<Shooter>().amIPlayerHelper)
            {
                target.GetComponent<Shooter>().ApplyDamage(damage);
            }
        }
        else
        {

        }    
	}
}
