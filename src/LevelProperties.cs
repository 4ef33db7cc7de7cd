/*
 * Serializable per-level settings that group a level's enemies, quest giver, instruction text and
 * per-level counts and limits.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelProperties
{
    public GameObject[] Enemies;
    public GameObject Level;
    public GameObject QuestGiver;
    public string Instruction;
    public GameObject[] EnemyToKill;
    public int CheckPointsInLevel;
    public int EatsInLevel;
    public int PicksInLevel;
    public int HouseLevel;
    public int MaxEnemiesToSpawn=10;

}
