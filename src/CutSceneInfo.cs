/*
 * Inspector-editable data for one cutscene: objects, camera spot, look target, message, level,
 * duration.
 */
using System;
using UnityEngine;

[Serializable]
public class CutSceneInfo
{
	public GameObject[] cutSceneObjects;

	public Transform CamPosition;

	public Transform LookAtObject;

	public string Message;

	public int ForLevel;

	public float TotalTime = 10f;
}
