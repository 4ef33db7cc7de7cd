/*
 * Switches on the Enemy objects one at a time, in array order, one every Activetime seconds after
 * Start.
 */
using UnityEngine;

public class ActiveEnemyAfterTime : MonoBehaviour {

    public float Activetime;
    public GameObject[] Enemy;
    private int i;
    // Use this for initialization
    void Start()
    {
        InvokeRepeating("Spawn", Activetime, Activetime);
    }
    private void Spawn()
    {
        // Once every entry is active, later repeats do nothing.
        if (i < Enemy.Length)
        {
            Enemy[i].SetActive(true);
            i++;
        }

    }
}
