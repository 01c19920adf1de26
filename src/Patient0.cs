/*
 * Drives the player-steered first zombie. On Start it attaches a radius ring, leashes the camera
 * to itself and starts the outline fade for timeToDeath seconds. Each frame a state machine steers
 * the NavMeshAgent to clicked Ground points, and the countdown switches it to dead when it runs
 * out. Clicked spawns the explosion and switches to popping. Either death path cleans up once,
 * guarded by isDead, and reports to the GameController.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class Patient0 : MonoBehaviour
{
    public GameObject explosion;
    public GameObject radius;
    private GameObject rad;
    private GameController gc;
    enum Pstate
    {
        idle,
        moving,
        dead,
        popping
    }

    public float timeToDeath = 5f;
    private AudioSource aud;
    private bool isDead;
    GameObject targetingArrow;

    NavMeshAgent agent;
    Animator anim;
    Pstate curState;
    HighlightCountdown highlightCD;
    CameraFollow cam;

    // Start is called before the first frame update
    void Start()
    {
        aud = gameObject.GetComponent<AudioSource>();
        // The ring is lifted slightly above the character's position and turned 90 degrees on X so
        // it lies flat beneath it.
        rad = Instantiate(radius, transform.position + new Vector3(0, 0.01f, 0), Quaternion.identity);
        rad.transform.parent = transform;
        rad.transform.eulerAngles = new Vector3(90, 0, 0);
        agent = gameObject.GetComponent<NavMeshAgent>();
        curState = Pstate.idle;
        gc = (GameController)FindObjectOfType(typeof(GameController));
        anim = gameObject.GetComponent<Animator>();
        highlightCD = gameObject.GetComponentInChildren<HighlightCountdown>();
        anim.SetBool("Zombie", true);
        cam = Camera.main.GetComponent<CameraFollow>();
        cam.newLeash(transform);

        targetingArrow = GameObject.FindGameObjectWithTag("TargetingArrow");

        // The fade starts only if nothing started it already, and it gets the same length as the
        // countdown, so the outline turns fully red when time runs out.
        if (highlightCD != null)
            if (!highlightCD.StartHighlight)
            {
                highlightCD.StartHighlight = true;
                highlightCD.TimeToFade = timeToDeath;
            }
    }

    void Step()
    {
        aud.Play();
    }

    void Update()
    {
        // The animator's velocity eases toward 0 within half a unit of the destination and toward
        // 1 otherwise, by 10*deltaTime of the gap each frame.
        if (agent.remainingDistance <= 0.5)
        {
            anim.SetFloat("velocity", Mathf.Lerp(anim.GetFloat("velocity"), 0f, 10 * Time.deltaTime));
        }
        else
        {
            anim.SetFloat("velocity", Mathf.Lerp(anim.GetFloat("velocity"), 1f, 10 * Time.deltaTime));
        }
        switch (curState)
        {
            case Pstate.idle:
                Wait();
                break;
            case Pstate.moving:
                Move();
                break;
            case Pstate.dead:
                Death();
                break;
            case Pstate.popping:
                Exploding();
                break;
            default:
                break;
        }
        // Only living states count down; e.g. with timeToDeath 5, an idle or moving patient zero
        // switches to dead five seconds after Start.
        if (curState != Pstate.dead && curState != Pstate.popping)
        {
            timeToDeath -= Time.deltaTime;
            if (timeToDeath <= 0)
            {
                curState = Pstate.dead; 
            }
        }
    }

    private void Wait()
    {
        anim.SetFloat("velocity", anim.GetFloat("velocity"), 0f, 0.2f * Time.deltaTime);
        if (Input.GetButtonDown("Fire1"))
        {
            // The state becomes moving on any click, even when the ray misses Ground; Move then
            // drops back to idle once the agent has no velocity.
            curState = Pstate.moving;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject.CompareTag("Ground"))
                {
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

    private void Move()
    {
        anim.SetFloat("velocity", anim.GetFloat("velocity"), 1f, 0.2f * Time.deltaTime);
        if (Input.GetButtonDown("Fire1"))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject.CompareTag("Ground"))
                {
                    agent.SetDestination(hit.point);
                    if (targetingArrow)
                    {
                        targetingArrow.transform.position = hit.point;
                        targetingArrow.GetComponent<TargetingArrow>().PlayRotateArrows();
                    }
                }
            }
        }
        // This returns to idle as soon as the agent stands still, whether it arrived or never got
        // a path.
        if (agent.velocity.magnitude == 0)
        {
            curState = Pstate.idle;
        }
    }

    /// <summary>
    /// Both death paths share this. It drops the path and collider, removes the ring, clears the
    /// controller's host flag and marks isDead. It then removes only this script after 3.25
    /// seconds, leaving the body in the scene.
    /// </summary>
    void DeadCleanUp()
    {
        agent.ResetPath();
        Destroy(gameObject.GetComponent<BoxCollider>());
        Destroy(rad);
        gc.HostDead();
        isDead = true;
        agent.isStopped = true;
        Destroy(this, 3.25f);
    }

    private void Death()
    {
        if (!isDead)
        {
            // Reporting PatientZeroDead puts the controller in waiting, so the level reloads after
            // its delay.
            gc.PatientZeroDead();
            anim.SetTrigger("DeathN");
            DeadCleanUp();
        }
    }

    private void Exploding()
    {
        if (!isDead)
        {
            anim.SetTrigger("DeathE");
            DeadCleanUp();
            // The controller compares healthy targets with all targets, so a burst that infected
            // none leads to a scene reload.
            gc.PatientZeroBurst();
        }
    }

    void DestroyZombie()
    {
        print("Destroy");
    }

    /// <summary>
    /// The explosion prefab spawns here and performs the infection; the state switches to popping
    /// before the next Update. A dead or burst patient zero does nothing.
    /// </summary>
    public void Clicked()
    {
        if (curState != Pstate.dead && curState != Pstate.popping)
        {
            cam.Shake();
            cam.breakLeash();
            Instantiate(explosion, transform.position, Quaternion.identity);
            curState = Pstate.popping;
            Destroy(gameObject.GetComponent<SpriteRenderer>());
        }
    }

    void OnMouseDown()
    {
        
    }
}
