/*
 * Health for a destructible cage. TakeDamage lowers health, fills the bar while the panel is shown
 * and flashes hit particles. At zero or below it hides the panel, starts the Animator, turns off
 * the box collider, advances GamePlay's CheckPoint and asks QuestManager to check the quest.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class cageHealth : MonoBehaviour {

    public int MaxHealth;
    float Health;

    public GameObject HealthPnl;
    public Image HealthBar;

    public GameObject BlastParticles, HitParticles;
    // Use this for initialization
    void Start () {
        Health = MaxHealth;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void TakeDamage(int damage)
    {
        Health -= damage;

        if (HealthPnl.activeSelf && HealthBar)
        {
            // Float division, so 30 health out of 100 fills 0.3.
            HealthBar.fillAmount = Health / MaxHealth;
        }

        if (HitParticles)
        {
            StartCoroutine(DeactivateParticles(HitParticles, 1));
        }
        if (Health <= 0)
        {
            HealthPnl.SetActive(false);
            GetComponent<Animator>().enabled = true;
            // Without the collider, trigger weapons can no longer hit the cage.
            GetComponent<BoxCollider>().enabled = false;
            GamePlay.Ins.CheckPoint++;
             QuestManager.ins.CheckIfQuestCompleted();

            if (BlastParticles)
            {
                StartCoroutine(DeactivateParticles(BlastParticles, 1));
            }

        }
    }

    /// <summary>
    /// Shows obj one unit above the cage for t seconds and then hides it, moving the existing
    /// object rather than spawning a copy.
    /// </summary>
    IEnumerator DeactivateParticles(GameObject obj, float t)
    {
        obj.SetActive(true);
        obj.transform.position = transform.position + Vector3.up;
        yield return new WaitForSeconds(t);
        obj.SetActive(false);
    }
}
