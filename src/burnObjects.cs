using UnityEngine;

public class burnObjects : MonoBehaviour {
	public GameObject firePrefab;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "CanBurn") {
			// The fire uses the prefab's rotation, not the target's.
			Instantiate (firePrefab, other.transform.position, firePrefab.transform.rotation);
			// Makes the burning object's collider solid.
			other.isTrigger = false;
		}
	}

}
