/*
 * Judges each round from the current Target states and reloads scenes. While playing, a frame with
 * no healthy Target loads the next build index. Once an event sets waiting, it counts down
 * curDelay and reloads the current scene. Patient0 and Target scripts report deaths and bursts,
 * and Attack reports a blast with no casualties, through the public methods. These recount the
 * targets and switch to waiting when no new infection happened. isCurrentHost is only a flag that
 * those callers set and clear.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameController : MonoBehaviour
{

    enum gameState
    {
        playing,
        waiting
    }
    private bool isCurrentHost = true;
    private gameState curState;
    public float defaultDelay = 2f;
    private float curDelay = 2f;
    private Target[] targets;
    // Targets that died or burst and are still in the scene, counted by numUnitsHealthy.
    private int ndead;
    public Texture buttonTexture;


    // Start is called before the first frame update
    void Start()
    {
        targets = (Target[])FindObjectsOfType(typeof(Target));
    }

    /// <summary>
    /// Each call finds all Target objects again, so targets and ndead match the scene; infected and
    /// host targets count in neither total. Callers rely on the refreshed targets array afterwards.
    /// </summary>
    int numUnitsHealthy()
    {
        int nhealthy = 0;
        ndead = 0;
        targets = (Target[])FindObjectsOfType(typeof(Target));
        for (int i = 0; i < targets.Length; ++i)
        {
            if (targets[i].IsHealthy())
            {
                ++nhealthy;
            }
            else if (targets[i].IsDead())
            {
                ++ndead;
            }
        }
        return nhealthy;
    }

    // Update is called once per frame
    void Update()
    {
        switch (curState)
        {
            case gameState.playing:
                // Zero healthy also results when every target is dying or popping, since those are
                // not healthy.
                if(numUnitsHealthy() == 0)
                {
                    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
                }
                break;
            case gameState.waiting:
                curDelay -= Time.deltaTime;
                if (curDelay <= 0)
                {
                    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                    curDelay = defaultDelay;
                }
                break;
        }
    }

    public bool IsCurrentHost()
    {
        return isCurrentHost;
    }

    public void HostDead()
    {
        isCurrentHost = false;
    }

    public void newHost()
    {
        isCurrentHost = true;
    }

    public void PatientZeroBurst()
    {
        isCurrentHost = false;
        int healthy = numUnitsHealthy();
        // This compares against all targets, dead ones included; e.g. 5 targets and 5 healthy
        // means the burst infected none, so the scene reloads after the delay.
        int allTarget = targets.Length;
        if( healthy == allTarget )
        {
            curState = gameState.waiting;
        }
    }

    public void PatientZeroDead()
    {
        curState = gameState.waiting;
    }

    public void UnitExplodedNoCasualties()
    {
        int healthy = numUnitsHealthy();
        // Minus the targets that died or burst, as they are still counted; e.g. 5 targets, 1 burst,
        // 4 healthy means no new infection.
        int allTarget = targets.Length - ndead;
        if ( healthy == allTarget )
        {
            curState = gameState.waiting;
        }

    }

    public void UnitBurst()
    {

        int healthy = numUnitsHealthy();
        int allTarget = targets.Length;
        if( healthy == allTarget )
        {
            curState = gameState.waiting;
        }
    }

    public void UnitDead()
    {
        int healthy = numUnitsHealthy();
        int allTarget = targets.Length - ndead;
        if (healthy == allTarget)
        {
            curState = gameState.waiting;
        }

    }
    public void InfectPatients()
    {
        Patient0 pat = (Patient0)FindObjectOfType(typeof(Patient0));
        if (pat)
        {
            pat.Clicked();
        }
        // Called only to refresh the targets array before searching it for hosts.
        numUnitsHealthy();
        for (int i = 0; i < targets.Length; ++i)
        {
            if (targets[i].isHost())
            {
                targets[i].Clicked();
            }
        }
    }
}
