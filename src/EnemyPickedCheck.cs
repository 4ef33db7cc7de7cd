/*
 * Tracks whether a pickable object is held and, after it is dropped, raycasts down each frame to
 * freeze its rigidbody on landing.
 */
using UnityEngine;

public class EnemyPickedCheck : MonoBehaviour {

	

    public bool isPicked = false;

    public bool Dropped = false;

	public GameObject UI_ColliderObject;

    public GamePlay.PickableObjects ObjectType;


    public float groundedCheckOffset = 0.25f;
    public float groundCheckDistance = 0.75f;

    void Start () {

    }
	
	/// <summary>
	/// Hides the UI collider object while picked and shows it when released.
	/// </summary>
	public void Picked (bool val) {

		if (UI_ColliderObject) {
			UI_ColliderObject.SetActive (!val);
		}
	}

    void Update() {

        RaycastHit hitInfo;

        if (Dropped) {
            // With defaults the ray starts 0.25 above the pivot and reaches 0.5 below it.
            if (Physics.Raycast(transform.position + Vector3.up * groundedCheckOffset, Vector3.down, out hitInfo, groundCheckDistance)) {

                // Player or Respawn hits don't count as ground.
                if (hitInfo.collider.tag != "Player" && hitInfo.collider.tag != "Respawn") {
                    Dropped = false;
                    GetComponent<Rigidbody>().isKinematic = true;
                }
            }
        }

    }



}
