/*
 * Shows this object after enableDelay seconds and hides it again disableDelay seconds later. With
 * the defaults it appears at 0.7 s and vanishes at 2.2 s.
 */
using UnityEngine;

public class DelayedDisabler : MonoBehaviour {

    public float enableDelay=0.7f;
    public float disableDelay=1.5f;

    public void enableFireThrow()
    {
        // The invoke runs on this component, so enableEffect only fires if the component is still
        // enabled and its object is still alive when the delay ends.
        Invoke("enableEffect", enableDelay);
    }

    void enableEffect()
    {
        gameObject.SetActive(true);
        Invoke("disableEffect", disableDelay);
    }

    void disableEffect()
    {
        gameObject.SetActive(false);
    }
}
