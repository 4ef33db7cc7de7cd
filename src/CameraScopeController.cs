/*
 * Scope camera: Mouse X and Y input from ControlFreak2 turns this object by yaw and pitch. The
 * slider sets the field of view, eased each physics step toward the slider value times 100.
 */
using UnityEngine;
using UnityEngine.UI;
using ControlFreak2;

public class CameraScopeController : MonoBehaviour 
{
    public float sensitivity = 10.0f;
    public Camera cam;
    public Slider slider;
	public float speedH = 2.0f;
	public float speedV = 2.0f;
	public float yMaxLimit = 70f;
	public float xMaxLimit = 180f;
    public float yMinLimit;
    public float xMinLimit;
    public float MaxScope = 20;
    public float MinScope = 60;
    private float yaw = 0.0f;
	private float pitch = 0.0f;

    // Use this for initialization
    void Start()
    {

        // With the default 10 this becomes 1, so the Lerp in FixedUpdate jumps straight to the
        // target, while smaller values ease in.
        this.sensitivity *= 0.1f;
        // 0.6 gives a starting field of view of 60.
        slider.value = 0.6f;
    }
	
	// Update is called once per frame
	void LateUpdate () 
	{
        if (CF2Input.GetAxis("Mouse X") != 0 || CF2Input.GetAxis("Mouse Y") != 0)
		{
			yaw += speedH * CF2Input.GetAxis("Mouse X");
			pitch -= speedV * CF2Input.GetAxis("Mouse Y");

			transform.eulerAngles = new Vector3(pitch, yaw, 0.0f);
		}
		
		// The rotation has already been applied, so these limits only take effect from the next
		// input frame.
		pitch = ClampAngle (pitch, yMinLimit, yMaxLimit);
		yaw = ClampAngle (yaw, xMinLimit, xMaxLimit);
	}

    public void FixedUpdate()
    {
        cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, slider.value * 100, sensitivity);
        
    }
	static float ClampAngle(float angle, float min, float max)
	{
		// Wraps by a single turn, so 400 becomes 40 before clamping.
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp (angle, min, max);
	}
}
