using UnityEngine;

/// <summary>
/// Holds the marker shown over an item; GamePlay hides it once the item is used.
/// </summary>
public class UI_Enabler : MonoBehaviour
{
    public GameObject Pointer;
}
