/*
 * Trigger hitbox for player attacks: it damages Emerald_AI targets whose tag is in PlayerAttack's
 * HitTags, and during quests 46 or 60 it also damages cages.
 */
using UnityEngine;

public class ApplyDamage : MonoBehaviour {

    public GameObject hitOtherEffect;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Emerald_AI>() != null && PlayerAttack.ins.HitTags.Contains(other.gameObject.tag))
        {
            // Integer Random.Range excludes the max, so MinDamage 10 and MaxDamage 20 give 10 to
            // 19.
            int Damage = Random.Range(PlayerAttack.ins.MinDamage, PlayerAttack.ins.MaxDamage);

            other.gameObject.GetComponent<Emerald_AI>().Damage(Damage, Emerald_AI.TargetType.Player);
         
        }
        // This check is separate from the one above, so one contact can trigger both kinds of
        // damage.
        if (QuestManager.ins.CurrentQuest == 46 || QuestManager.ins.CurrentQuest == 60)
        {
            if (other.gameObject.GetComponent<cageHealth>())
            {
                // Cage damage is 10 to 29, whatever the PlayerAttack range is.
                other.gameObject.GetComponent<cageHealth>().TakeDamage(Random.Range(10, 30));
            }
        }
       

    }
    public void OnTriggerExit(Collider other)
    {
    }
    public void OnTriggerStay(Collider other)
    {

    }

}
