/*
 * Drives one NavMeshAgent fighter. It chases and hits the nearest attackTag object and walks to
 * and attacks the nearest attackCastleTag point; as a player helper with nothing in range, it
 * trails the Player instead. Each Update refreshes targets, handles death and shows the health bar
 * once damaged, then runs the target block and, for non-helpers, the castle block. Hits drain the
 * target Shooter's lives or the GameManager's PlayerHealthSystem.Life per second. A death reports
 * targetName to ScoreMeter and bumps a static counter. Start needs a child Health holding a Slider
 * child Healthbar, and an object named GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shooter : MonoBehaviour
{
    private GameObject[] Targets;
    private GameObject castle;
    public GameObject dieEffect;

    /// <summary>
    /// Name passed to ScoreMeter.addScore on death: the Shooter this fighter last attacked, or the
    /// castle point's name after ApplyDamage.
    /// </summary>
    [HideInInspector]
    public string targetName;

    public string attackTag;
    public string attackCastleTag;
    /// <summary>
    /// Range within which currentTarget is chased and attacked; outside it non-helpers idle and
    /// helpers follow the Player.
    /// </summary>
    public float minAttackDistance;
    public float castleStoppingDistance;
    /// <summary>
    /// Lives removed per second from a target Shooter; against the player's Life it is scaled by
    /// 0.005.
    /// </summary>
    public float damage;
    /// <summary>
    /// Current health and the health slider's maximum captured at Start; dropping below one
    /// destroys the object.
    /// </summary>
    public float lives;

    [Space(10)]
    public bool isMayPlayerisTank;
    /// <summary>
    /// Helpers skip castle logic, scoring and kill counters.
    /// </summary>
    public bool amIPlayerHelper;
    public bool amIPolice;

    /// <summary>
    /// True while attacking an active castle point; cleared when that point goes inactive, when the
    /// fighter is outside stopping distance, or on death.
    /// </summary>
    [HideInInspector]
    public bool isPlayerHitted;
    [Space(10)]

    private float startLives;
    private GameObject health;
    private GameObject healthbar;
    private GameObject gameManager;
    private NavMeshAgent agent;
    private Animator[] animators;
    /// <summary>
    /// Nearest allowed attackTag object, kept until it is destroyed or more than 52 units away.
    /// </summary>
    [HideInInspector]
    public Transform currentTarget;
    /// <summary>
    /// Chosen by findClosestCastle, which reruns every frame for non-helpers.
    /// </summary>
    [HideInInspector]
    public Transform castleAttackPosition;


    // Use this for initialization
    void Start()
    {
        agent = this.gameObject.GetComponent<NavMeshAgent>();
        animators = this.gameObject.GetComponentsInChildren<Animator>();

        health = transform.Find("Health").gameObject;
        healthbar = health.transform.Find("Healthbar").gameObject;
        health.SetActive(false);
        // Slider maximum equals starting lives, so the bar reads full until damage lands.
        healthbar.GetComponent<Slider>().maxValue = lives;
        startLives = lives;

        findClosestCastle();

        gameManager = GameObject.Find("GameManager");

        targetName = null;

        isPlayerHitted = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!amIPlayerHelper)
        {
            findClosestCastle();
        }

        findCurrentTarget();

        // Destroy takes effect at frame end, so the rest of Update still runs this frame.
        if (lives < 1)
        {
            isPlayerHitted = false;
            if (!amIPlayerHelper)
            {
                // targetName stays null if this fighter never attacked and ApplyDamage was never
                // called.
                gameManager.GetComponent<ScoreMeter>().addScore(targetName);
                if (amIPolice)
                {
                    TimeController.policeCounter++;

                }
                else
                {
                    CustomContoller.enemyCounter++;
                }

            }


            if (isMayPlayerisTank)
            {
				
                Vector3 hitPosition = new Vector3 (this.transform.position.x, this.transform.position.y+2, this.transform.position.z);
                GameObject effect = Instantiate (dieEffect, hitPosition, transform.rotation) as GameObject;
                effect.transform.parent = GameObject.Find ("GameManager").transform;
                Destroy (this.gameObject);
            }
            else
            {
                GameObject effect = Instantiate (dieEffect, this.transform.position, transform.rotation) as GameObject;
                effect.transform.parent = GameObject.Find ("GameManager").transform;
                Destroy(this.gameObject);
            }

            

        }

        if (lives != startLives)
        {
            health.SetActive(true);
            // Points the bar's forward along the camera-to-body direction: a body at (0,0,0) with
            // the camera at (0,5,-10) looks at (0,-5,10), turning its face away from the camera.
            health.transform.LookAt(2 * this.transform.position - Camera.main.transform.position);
            healthbar.GetComponent<Slider>().value = lives;

        }

        if (currentTarget != null && Vector3.Distance(this.transform.position, currentTarget.transform.position) < minAttackDistance)
        {

            // Movement orders stop once lives are one or less.
            if (lives > 1)
            {
                agent.SetDestination(currentTarget.position);
            }
            // Within stopping distance, turn on the horizontal plane only and attack.
            if (Vector3.Distance(currentTarget.position, this.transform.position) <= agent.stoppingDistance)
            {
                Vector3 lookPos = currentTarget.position;
                lookPos.y = this.transform.position.y;
                this.transform.LookAt(lookPos);


                foreach (Animator ani in animators)
                {
                    targetName = currentTarget.name;
                    ani.SetBool("Attacking", true);
                }
                // The target must carry a Shooter; damage 10 at 60 fps removes about 0.17 lives
                // per frame.
                currentTarget.gameObject.GetComponent<Shooter>().lives -= Time.deltaTime * damage;
            }
            if (Vector3.Distance(currentTarget.position, this.transform.position) > agent.stoppingDistance)
            {

                foreach (Animator ani in animators)
                {
                    ani.SetBool("canidle", false);
                    ani.SetBool("Attacking", false);
                }
            }


        }
        else
        {
            // Follow logic is skipped while CustomContoller.isGamePaused is set.
            if (amIPlayerHelper && !CustomContoller.isGamePaused)
            {

                if (lives > 1)
                {
                    agent.SetDestination(GameObject.FindWithTag("Player").transform.position);
                }
                if (Vector3.Distance(GameObject.FindWithTag("Player").transform.position, this.transform.position) <= agent.stoppingDistance)
                {
                    foreach (Animator ani in animators)
                    {
                        ani.SetBool("canidle", true);
                        ani.SetBool("Attacking", false);

                    }
                }
                else
                {
                    // Speed is 20 at 100 or more units from the Player, else 10.
                    if (Vector3.Distance(GameObject.FindWithTag("Player").transform.position, this.transform.position) >= 100)
                    {
                        agent.speed = 20.0f;
                    }
                    else
                    {
                        agent.speed = 10.0f;
                    }
                    foreach (Animator ani in animators)
                    {
                        ani.SetBool("canidle", false);
                        ani.SetBool("Attacking", false);
                    }
                }



            }
        }

        // Runs after the target block, so when both apply, this block's SetDestination and
        // animator flags win for the frame.
        if (!amIPlayerHelper)
        {
            if (castleAttackPosition != null && Vector3.Distance(this.transform.position, castleAttackPosition.transform.position) < castleStoppingDistance)
            {

                if (lives > 1)
                {
                    agent.SetDestination(castleAttackPosition.position);
                }
                if (Vector3.Distance(castleAttackPosition.position, this.transform.position) <= agent.stoppingDistance && castleAttackPosition.gameObject.activeSelf)
                {
                    Vector3 lookPos = castleAttackPosition.position;
                    lookPos.y = this.transform.position.y;
                    this.transform.LookAt(lookPos);
                    isPlayerHitted = true;
                    foreach (Animator ani in animators)
                    {
                        ani.SetBool("Attacking", true);
                    }
                    if (!FireController.behiendTheHouse)
                    {
                        // Damage 20 removes 0.1 Life per second; no drain while
                        // FireController.behiendTheHouse is set.
                        gameManager.GetComponent<PlayerHealthSystem>().Life -= Time.deltaTime * (damage * 0.005f);
                    }
                }
                else if (!castleAttackPosition.gameObject.activeSelf)
                {

                    isPlayerHitted = false;
                    foreach (Animator ani in animators)
                    {
                        ani.SetBool("canidle", true);
                        ani.SetBool("Attacking", false);
                    }

                }
                else if (Vector3.Distance(castleAttackPosition.position, this.transform.position) > agent.stoppingDistance)
                {
                    isPlayerHitted = false;
                    foreach (Animator ani in animators)
                    {
                        ani.SetBool("canidle", false);
                        ani.SetBool("Attacking", false);
                    }
                }

            }
            else
            {
                // Idles only when no target is within minAttackDistance, leaving the target
                // block's animation otherwise.
                if (currentTarget== null || (Vector3.Distance(this.transform.position, currentTarget.transform.position) > minAttackDistance))
                {

                    foreach (Animator ani in animators)
                    {
                        ani.SetBool("canidle", true);
                        ani.SetBool("Attacking", false);
                    }
                }
            }
        }


    }

    /// <summary>
    /// Replaces currentTarget only when none is held or it is over 52 units away; then the nearest
    /// object not named one of the three Police clones wins. A held target 60 away loses to one at
    /// 30, but a held target at 40 stays even if another is at 5.
    /// </summary>
    void findCurrentTarget()
    {
        Targets = GameObject.FindGameObjectsWithTag(attackTag);
        float distance = Mathf.Infinity;
        // A destroyed target compares as null under Unity's equality, so its death frees the lock.
        bool canSwitch = (!currentTarget) ||
            (currentTarget && Vector3.Distance(this.transform.position, currentTarget.position) > 52.0f);
        foreach (GameObject go in Targets)
        {
            if (Vector3.Distance(this.transform.position, go.transform.position) < distance)
            {
                if (go != null)
                {
                    if (canSwitch)
                    {
                        if (go.name != "Police(Clone)" && go.name != "Police1(Clone)" && go.name != "Police2(Clone)")
                        {
                            distance = Vector3.Distance(this.transform.position, go.transform.position);
                            currentTarget = go.transform;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks the nearest attackCastleTag object while castle is unset or over 52 units away; a set
    /// castle overrides that. An empty search leaves the previous point in place.
    /// </summary>
    void findClosestCastle()
    {
        GameObject[] castleTargets = GameObject.FindGameObjectsWithTag(attackCastleTag);
        float cdistance = Mathf.Infinity;

        foreach (GameObject go in castleTargets)
        {
            if (Vector3.Distance(this.transform.position, go.transform.position) < cdistance)
            {
                if (go != null)
                {
                    cdistance = Vector3.Distance(this.transform.position, go.transform.position);
                    if ((!castle) ||
                        (castle && Vector3.Distance(this.transform.position, castle.transform.position) > 52.0f)
                    )
                    {
                        castleAttackPosition = go.transform;
                    }
                }
            }
        }
        if (castle != null)
        {
            castleAttackPosition = castle.transform;
        }
    }

    /// <summary>
    /// Names the current castle point as targetName, so a death from this damage scores that name.
    /// </summary>
    public void ApplyDamage(float dam)
    {
        lives -= dam;
        targetName = castleAttackPosition.name;
    }
}
