/*
 * When it starts, this sets every collider tagged Target within burstRadius as in the blast and
 * makes the first one found the new host. If no Target was hit, it reports a burst with no
 * casualties to the GameController.
 */
using UnityEngine;

public class Attack: MonoBehaviour
{
    GameController gc;
    Collider[] hitColliders;
    public float burstRadius = 5;

    void Start()
    {
        int firstTarget = -1;
        bool hasFirstTarget = false;
        hitColliders = Physics.OverlapSphere(transform.position, burstRadius);
        gc = (GameController)FindObjectOfType(typeof(GameController));	
        for (int i = 0; i < hitColliders.Length; ++i)
        {
            if (hitColliders[i].CompareTag("Target"))
            {
                if(!hasFirstTarget)
                {
                    hasFirstTarget = true;
                    firstTarget = i;
                }
                hitColliders[i].GetComponent<Target>().InBlast();
            }
        }
        if (firstTarget >= 0)
        {
            hitColliders[firstTarget].GetComponent<Target>().InstantHost();
        } else {
            gc.UnitExplodedNoCasualties();
        }
        // Unparenting the third child keeps it in the scene after this object is destroyed one
        // second later.
        transform.GetChild(2).SetParent(null);

        Destroy(gameObject, 1f);
    }
}
