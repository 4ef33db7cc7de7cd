using UnityEngine;

/// <summary>
/// The player's health; PlayerStatus sets both values from the "MaxHP" PlayerPrefs key.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
    public int startingHealth;
    public int currentHealth;
}
