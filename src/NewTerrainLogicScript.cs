/*
 * Each physics step casts a ray straight down from the object and eases its rotation so its up
 * axis follows the surface normal it hits.
 */
using UnityEngine;

public class NewTerrainLogicScript : MonoBehaviour {

    RaycastHit hit;
    Quaternion rot;

    public int smooth;

    void FixedUpdate () {

        Ray ray = new Ray (transform.position, transform.up * -1);

        if (Physics.Raycast (ray, out hit)) {
            rot = Quaternion.FromToRotation (transform.up, hit.normal) * transform.rotation;
            // The lerp fraction is `smooth` times the step. For example, 5 × 0.02 gives 0.1 per
            // step.
            transform.rotation = Quaternion.Lerp (transform.rotation, rot, Time.deltaTime * smooth);
        }

    }

}
