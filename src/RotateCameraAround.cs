using UnityEngine;

/// <summary>
/// While enabled, circles the camera about ObjectLookAt around the world's up axis, looking at it.
/// </summary>
public class RotateCameraAround : MonoBehaviour
{
    public Transform ObjectLookAt;
    public float speed = 20f;

    void Update()
    {
        transform.RotateAround(ObjectLookAt.position, Vector3.up, speed * Time.deltaTime);
        transform.LookAt(ObjectLookAt);
    }
}
