/*
 * Schedules its own GameObject for destruction duration seconds after Start runs.
 */
using UnityEngine;

public class DestroyObjectC : MonoBehaviour {
    public float duration;

	void Start () {
        Destroy(gameObject, duration);
	}
}
