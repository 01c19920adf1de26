/*
 * Each frame this eases the camera toward a point plus Offset. The point is the leashed transform
 * while one is set and still exists, and otherwise the spot under the mouse cursor. Shake adds
 * random jitter until shakeTimer runs down at decreaseFactor per second, then rearms it to
 * shakeDuration.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{

    public Vector3 Offset;
    public float speed;
    private Transform follow;

    private bool hasLeash;

    private bool shake;
    private float shakeDuration = 0.5f;
    private float shakeTimer = 0.5f;
    public float shakeAmount = 0.02f;
    public float decreaseFactor = 1f;

    public void newLeash(Transform leash)
    {
        hasLeash = true;
        follow = leash;
    }

    public void breakLeash()
    {
        hasLeash = false;
    }

    public void Shake()
    {
        shake = true;
    }

    void Update()
    {
        if(shake) {
			if(shakeTimer > 0) {
				transform.position += Random.insideUnitSphere * shakeAmount;
				shakeTimer -= Time.deltaTime * decreaseFactor;
			}else {
				shake = false;
				shakeTimer = shakeDuration;
			}
		}
        // A destroyed follow target fails Unity's bool check, so the camera falls back to tracking
        // the cursor even while hasLeash stays true.
        if (hasLeash && follow)
        {
            // Each frame closes a fraction speed*deltaTime of the gap; e.g. speed 5 at 60 fps
            // moves about 8% of the remaining distance.
            transform.position = Vector3.Lerp(transform.position, follow.position + Offset, speed * Time.deltaTime);
        } else
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;

            Physics.Raycast(ray, out hit);

            transform.position = Vector3.Lerp(transform.position, hit.point + Offset, speed * Time.deltaTime);
        }
    }
}
