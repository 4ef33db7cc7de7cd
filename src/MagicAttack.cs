/*
 * Serializable settings for one magic attack: prefab, spawn point, button, counter text, cast
 * effect, delay, remaining attacks and refill amount.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class MagicAttack
{
    public GameObject AttackPrefab;
    public Transform AttackPoint;
    public Button AttackBtn;
    public Text AttacksLeftText;
    public GameObject CastEffect;

    public float CastDelay = 1;
    public int atkLeft = 0;
    public float RefillAmount = 1;
}
