/*
 * Toggles a target icon and, while targeting, turns the icon toward the main camera every frame.
 */
using UnityEngine;

public class EnemyTarget : MonoBehaviour {

	public GameObject TargetIcon;
	public bool ActiveTarget;
	// Use this for initialization
	void Start () {
	
	}
	
	void Update () {

		if (ActiveTarget && TargetIcon.activeSelf) {

			TargetIcon.transform.LookAt(Camera.main.transform);
		}
	}

	/// <summary>
	/// Returns the new ActiveTarget value.
	/// </summary>
	public bool EnableTarget(){
		TargetIcon.SetActive (!TargetIcon.activeSelf);
		ActiveTarget = !ActiveTarget;		
		return ActiveTarget;
	}
}
