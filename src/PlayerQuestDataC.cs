/*
 * Holds quest spawn settings per player, three slots by default, each a stop value and a spawn
 * time.
 */
using System;
using UnityEngine;

public class PlayerQuestDataC : MonoBehaviour
{
    public QuestSetting[] MyQuest = new QuestSetting[3];
}

[Serializable]
public class QuestSetting
{
    public int StopSpawing;
    public int SpawnTime;
}
