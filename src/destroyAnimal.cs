using UnityEngine;

public class destroyAnimal : MonoBehaviour
{
    /// <summary>
    /// Seconds before removal; zero removes it at the end of the frame.
    /// </summary>
    public float destroyTime;

    // Use this for initialization
    void Start()
    {
        Destroy(this.gameObject, destroyTime);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
