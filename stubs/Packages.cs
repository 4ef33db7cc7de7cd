// Stand-ins for the smaller outside packages that the scripts use: the Firebase analytics wrapper
// (firebase.f_base, which prints each event), Emerald AI (an enemy's health, damage and death), the
// parts of the action-RPG kit (quest status and data, inventory and item data, the item giver, the
// character motor, the follow camera) and the Inspector's Separator decoration.
using System;
using UnityEngine;

namespace firebase
{
    public static class f_base
    {
        public static void AnalyticsProgress(int level) => Debug.Log("firebase: AnalyticsProgress " + level);
    }
}

public class Emerald_AI : MonoBehaviour
{
    public enum TargetType { Player }

    public int health = 100;

    /// <summary>At 0 the enemy dies and its object goes inactive.</summary>
    public void Damage(int damageAmount, TargetType typeOfTarget)
    {
        health -= damageAmount;
        if (health <= 0) gameObject.SetActive(false);
    }
}

public class QuestStatC : MonoBehaviour
{
    public int[] questSlot;
    public int[] questProgress;
    public GameObject questDataBase;
}

public class QuestDataC : MonoBehaviour
{
    public QuestData[] questData;

    [Serializable]
    public class QuestData
    {
        public int QuestType;
    }
}

public class InventoryC : MonoBehaviour
{
    public int[] itemSlot = new int[5];
    public int[] itemQuantity = new int[5];

    /// <summary>To the slot that holds the item, else to the first empty slot (id 0); a full inventory takes nothing.</summary>
    public void AddItem(int id, int quantity)
    {
        int slot = Array.IndexOf(itemSlot, id);
        if (slot < 0) slot = Array.IndexOf(itemSlot, 0);
        if (slot < 0) return;
        itemSlot[slot] = id;
        itemQuantity[slot] += quantity;
    }

    /// <summary>Spends one; the slot empties at 0.</summary>
    public void UseItem(int slot)
    {
        if (itemQuantity[slot] <= 0) return;
        if (--itemQuantity[slot] == 0) itemSlot[slot] = 0;
    }
}

public class ItemDataC : MonoBehaviour
{
    public Usable[] usableItem;

    [Serializable]
    public class Usable
    {
        public Sprite iconSprite;
    }
}

public class AddItemC : MonoBehaviour
{
    public int itemID;
    public int quantity = 1;

    public void AddItemToPlayer(GameObject player) => player.GetComponent<InventoryC>().AddItem(itemID, quantity);
}

public class CharacterMotorC : MonoBehaviour
{
    public bool canControl = true;
}

/// <summary>The kit's follow camera: it only needs to be there to be switched off and on.</summary>
public class ARPGcameraC : MonoBehaviour { }

public class SeparatorAttribute : PropertyAttribute { }
