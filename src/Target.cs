/*
 * Runs one character through a healthy, infected, host, dying and popping lifecycle. Healthy ones
 * wander near their position. InBlast from an explosion makes them infected, which starts the
 * outline fade and the death countdown. InstantHost turns one into a steerable host with a ring
 * and the camera leash. Clicked detonates a host, and an expired timeToDeath kills any non-healthy
 * character. Both endings clean up once and report to the GameController.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class Target : MonoBehaviour
{

    enum InfState
    {
        healthy,
        infected,
        host,
        dying,
        popping
    }
    enum RoamState
    {
        toGoal,
        waiting
    }
    public GameObject explosion;
    public GameObject radius;
    private GameObject rad;
    private GameController gc;
    private Vector3 goal;
    NavMeshAgent agent;
    Animator anim;
    private InfState curState;
    private RoamState wanderState = RoamState.waiting;
    HighlightCountdown highlightCD;
    private bool dead;
    public float patience;
    public float wanderRange = 0.03f;
    public float patienceRange = 2f;
    public float timeToDeath = 5f;
    private AudioSource aud;
    public SkinnedMeshRenderer model;
    public Material zomMat;
    GameObject targetingArrow;
    CameraFollow cam;

    public bool isHost()
    {
        if( curState == InfState.host)
        {
            return true;
        }
        return false;
    }

    public bool IsHealthy()
    {
        if( curState == InfState.healthy)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Dying and popping count as dead while the body is still in the scene, and the GameController
    /// subtracts such targets from its totals.
    /// </summary>
    public bool IsDead()
    {
        if( curState == InfState.dying || curState == InfState.popping)
        {
            return true;
        }
        return false;
    }

    void Step()
    {
        aud.Play();
    }

    // Start is called before the first frame update
    void Start()
    {
        aud = gameObject.GetComponent<AudioSource>();
        anim = gameObject.GetComponent<Animator>();
        curState = InfState.healthy;
        agent = gameObject.GetComponent<NavMeshAgent>();
        gc = (GameController)FindObjectOfType(typeof(GameController));
        highlightCD = gameObject.GetComponentInChildren<HighlightCountdown>();
        cam = Camera.main.GetComponent<CameraFollow>();
        targetingArrow = GameObject.FindGameObjectWithTag("TargetingArrow");
    }

    // Update is called once per frame
    void Update()
    {
        // Once timeToDeath is spent, any state, host or popping included, is forced to dying, so
        // Death runs in this same frame.
        if (timeToDeath <= 0)
        {
            curState = InfState.dying;
        }
        if (Vector3.Distance(agent.velocity, Vector3.zero) > 1)
        {
            anim.SetFloat("velocity", 1f);
        } else
        {
            anim.SetFloat("velocity", 0f);
        }
        // The countdown starts on the first frame out of healthy and keeps running through dying
        // and popping.
        if (curState != InfState.healthy)
        {
            timeToDeath -= Time.deltaTime;
        }
        switch(curState)
        {
            case InfState.healthy:
                Roam();
                break;
            case InfState.infected:
                Infected();
                break;
            case InfState.host:
                MoveControl();
                break;
            case InfState.dying:
                Death();
                break;
            case InfState.popping:
                Bursting();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Applies the infected side effects first so the fade starts, then makes this target the host
    /// directly, skipping a frame in the infected state.
    /// </summary>
    public void InstantHost()
    {
        Infected();
        BecomeHost();
    }

    void BecomeHost()
    {
        anim.SetBool("Zombie", true);
        curState = InfState.host;
        gc.newHost();
        rad = Instantiate(radius,transform.position,Quaternion.identity);
        rad.transform.parent = transform;
        rad.transform.eulerAngles = new Vector3(90, 0, 0);
        cam.newLeash(gameObject.transform);
    }

    public void Clicked()
    {
        if (curState == InfState.host)
        {
            cam.Shake();
            cam.breakLeash();
            gc.HostDead();
            // Retagging away from Target keeps this host out of the overlap check of the explosion
            // spawned next, so the blast neither infects it nor picks it as host again.
            transform.gameObject.tag = "Character";
            Instantiate(explosion,transform.position, Quaternion.identity);
            curState = InfState.popping;
        }
    }

    void OnMouseDown()
    {
        
    }

    private void MoveControl()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if( Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject.CompareTag("Ground")) {
                    agent.SetDestination(hit.point);
                    if (targetingArrow)
                    {
                        targetingArrow.transform.position = hit.point;
                        targetingArrow.GetComponent<TargetingArrow>().PlayRotateArrows();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each new trip picks a goal up to wanderRange away on X and Z, then travels for patienceRange
    /// to twice that before waiting up to patienceRange; e.g. with patienceRange 2, that is 2 to 4
    /// s of travel, then 0 to 2 s of waiting.
    /// </summary>
    private void Roam()
    {
        switch (wanderState)
        {
            //have a bit of time "traveling"state
            case RoamState.toGoal:
                if (patience <= 0)
                {
                    wanderState = RoamState.waiting;
                    patience = Random.Range(0f, patienceRange);
                }
                else
                {
                    patience -= Time.deltaTime;
                }
                break;

            //Waiting until they get bored
            case RoamState.waiting:
                if (patience <= 0)
                {
                    patience = Random.Range(patienceRange, patienceRange * 2);
                    goal = new Vector3(Random.Range(-wanderRange, wanderRange), 0, Random.Range(-wanderRange, wanderRange));
                    goal += transform.position;
                    agent.SetDestination(goal);
                    wanderState = RoamState.toGoal;
                }
                else
                {
                    patience -= Time.deltaTime;
                }
                break;
        }
    }

    /// <summary>
    /// Runs every frame while infected. The path reset keeps the character standing, and the fade
    /// starts only once, lasting the remaining countdown.
    /// </summary>
    private void Infected()
    {
        agent.ResetPath();
        if (highlightCD != null)
        {
            if (!highlightCD.StartHighlight)
            {
                highlightCD.StartHighlight = true;
                highlightCD.TimeToFade = timeToDeath;
            }
        }
    }

    private void DeadCleanup()
    {
        agent.ResetPath();
        Destroy(gameObject.GetComponent<BoxCollider>());
        Destroy(rad);
        dead = true;
        // Only a host has a ring, destroyed at the end of the frame; a bursting host already
        // reported HostDead in Clicked.
        if (rad && curState == InfState.dying)
        {
            gc.HostDead();
        }
        // The whole object is removed 3.25 seconds later, whereas patient zero removes only its
        // script.
        Destroy(gameObject,3.25f);
    }

    void Death()
    {
        if (!dead)
        {
            anim.SetTrigger("DeathN");
            DeadCleanup();
            // Reported after cleanup, so a dying host has already cleared the controller's host
            // flag when the controller recounts.
            gc.UnitDead();
        }
    }

    void Bursting()
    {
        if (!dead)
        {
            anim.SetTrigger("DeathE");
            DeadCleanup();
            gc.UnitBurst();
        }
    }

    /// <summary>
    /// Only a host is left unchanged; every other state becomes infected, and the countdown starts
    /// on the next Update.
    /// </summary>
    public void InBlast()
    {
        if( curState != InfState.host)
        {
            curState = InfState.infected;
        }
    }
}
