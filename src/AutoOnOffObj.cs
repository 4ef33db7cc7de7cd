/*
 * Cycles the first child object forever, scheduled by Invoke using method names: hidden for
 * ActiveAfterTime seconds, then shown for StayActiveTime seconds.
 */
using UnityEngine;

public class AutoOnOffObj : MonoBehaviour
{
    [SerializeField] public float ActiveAfterTime = 60f;
    [SerializeField] public float StayActiveTime = 25f;

    // Use this for initialization
    void Start()
    {

        // With no children nothing is scheduled, since GetChild(0) needs a child.
        if (transform.childCount > 0)
        {
            this.Invoke("ActivateRain", ActiveAfterTime);
        }
    }

    void ActivateRain()
    {

        transform.GetChild(0).gameObject.SetActive(true);
        // Each handler schedules the other, which keeps the cycle running.
        this.Invoke("DeactivateRain", StayActiveTime);
    }

    void DeactivateRain()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        this.Invoke("ActivateRain", ActiveAfterTime);
    }
}
