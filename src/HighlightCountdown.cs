/*
 * Fades a renderer's _OutlineColor from white to red over TimeToFade seconds once StartHighlight
 * is set. The colour is pushed each frame through a MaterialPropertyBlock created in Start.
 */
using UnityEngine;

public class HighlightCountdown : MonoBehaviour
{

    private MaterialPropertyBlock props;

    public float TimeToFade = 3f;
    public bool StartHighlight;
    float t;
    float fadeColor;

    public void SetColorProp(Color someColor)
    {
        props.Clear();
        props.SetColor("_OutlineColor", someColor);
        var rend = GetComponent<Renderer>();
        rend.SetPropertyBlock(props);
    }

    void Start()
    {
        props = new MaterialPropertyBlock();

    }

    void Update()
    {
        if (StartHighlight)
        {
            // t grows by 1/TimeToFade per second; e.g. TimeToFade 5 reaches full red after 5 s,
            // and Lerp clamps t above 1.
            t += (1.0f / TimeToFade) * Time.deltaTime;
            fadeColor = Mathf.Lerp(0, 1, t);
            SetColorProp(new Color(1f, 1f - fadeColor, 1f - fadeColor, 1f));
        }
    }


}
