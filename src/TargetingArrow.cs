using UnityEngine;

/// <summary>
/// The marker at the clicked ground point; it plays its rotate animation on each click.
/// </summary>
public class TargetingArrow : MonoBehaviour
{
    Animator anim;

    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
    }

    public void PlayRotateArrows()
    {
        anim.SetTrigger("RotateArrows");
    }
}
