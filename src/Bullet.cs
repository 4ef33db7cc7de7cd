/*
 * Moves 0.1 units along local Z each frame, destroys itself after 10 seconds, and destroys both
 * itself and any object named Cube it touches.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    bool shoot;
	// Use this for initialization
	void Start () {
        Destroy(this.gameObject, 10f);
	}
    void Update()
    {
       transform.Translate(new Vector3(0, 0, 0.1f));
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.name == "Cube")
        {
            Destroy(other.gameObject);
            Destroy(this.gameObject);
        }
    }
}
