/*
 * Shows a title for four seconds, then hides FUNKY and lowers the alpha of this object's Text by
 * 0.1 each frame; e.g. starting from 1, it reaches 0 after ten frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class title : MonoBehaviour
{
    public GameObject FUNKY;
    bool fade;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(flash());
    }

    // Update is called once per frame
    void Update()
    {
        if (fade == true)
        {
            float fadeAmount = gameObject.GetComponent<Text> ().color.a;
            // The step is applied per frame rather than per second, so the fade speed depends on
            // the frame rate.
            gameObject.GetComponent<Text>().color = new Color (gameObject.GetComponent<Text>().color.r, gameObject.GetComponent<Text>().color.g, gameObject.GetComponent<Text>().color.b, fadeAmount -= 0.1f );
        }
    }

    IEnumerator flash()
    {
        yield return new WaitForSeconds(4);
        FUNKY.SetActive(false);
        fade = true;
    }
}
