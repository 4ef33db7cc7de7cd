/*
 * On spawn, replaces this object with a Ragdoll copy at the same pose, which is destroyed after
 * DestroyTime seconds.
 */
using UnityEngine;

public class AddDeathBodyOnDeath : MonoBehaviour {

	public GameObject Ragdoll;
    public int DestroyTime = 5;
    // Use this for initialization
    void Start () {
        if (Ragdoll)
        {
            Destroy(Instantiate(Ragdoll, transform.position, transform.rotation), DestroyTime);
            Destroy(this.gameObject);
        }
	}
	
}
