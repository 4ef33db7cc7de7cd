/*
 * Runs two special attacks whose buttons unlock at quest 37 and quest 59. Each attack spends a
 * charge that is saved in PlayerPrefs under "Atk0" or "Atk1", and a new player starts with 2 of
 * each. A cast hides the game UI and plays the cast animation, spawns the attack prefab after a
 * delay, and then refills the button over time. With no charges left, a watch-video button appears
 * for a few seconds. A rewarded video started from that button adds charges through the ConsoliAds
 * completion event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSpecialAttack : MonoBehaviour
{
    private Animator anim;
    public GameObject WatchVideoBtn;
    public static PlayerSpecialAttack ins;
    public MagicAttack[] SpecialAttack = new MagicAttack[2] ;
    /// <summary>
    /// Is set only by watchVideo, so a completed video grants charges only when this component
    /// asked for it, and only once.
    /// </summary>
    public bool ad;
    /// <summary>
    /// Subscribes while enabled and unsubscribes in OnDisable, so a disabled player never receives
    /// video rewards.
    /// </summary>
    private void OnEnable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += onRewardedVideoCompleted;
    }
    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= onRewardedVideoCompleted;
    }
    void onRewardedVideoCompleted()
    {
        if (ad)
        {
            ad = false;
            AfterVideoWatched();
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Other scripts reach the component through ins, which is only valid once Start has run.
        ins = this;
        anim = GetComponent<Animator>();
        if (WatchVideoBtn)
        {
            WatchVideoBtn.SetActive(false);//deactivate video button if active
        }
        ActivateAttackButtons();
    }
    /// <summary>
    /// Shows each button by quest progress and then calls ResetButtons, which only refreshes
    /// buttons that are already active, so the order matters.
    /// </summary>
    public void ActivateAttackButtons()
    {
        if (QuestManager.ins.CurrentQuest >= 37)
        {
            SpecialAttack[0].AttackBtn.gameObject.SetActive(true);
        }
        else
        {
            SpecialAttack[0].AttackBtn.gameObject.SetActive(false);
        }
        if (QuestManager.ins.CurrentQuest >= 59)
        {
            SpecialAttack[1].AttackBtn.gameObject.SetActive(true);
            
        }
        else
        {
            SpecialAttack[1].AttackBtn.gameObject.SetActive(false);
        }
        ResetButtons();
    }
    public void BeginSpecialAttack(int id)
    {
        StartCoroutine(StartAttack(id));
    }
    /// <summary>
    /// When charges remain, the game buttons, map panel and player tag are off for CastDelay plus
    /// 0.25 seconds. The charge is spent only after the prefab spawns.
    /// </summary>
    IEnumerator StartAttack(int id)//handles the attack animation and spawning of special attack object
    {
        // The count is reread from storage on every cast, with the same first-load default of 2
        // charges as ResetButtons.
        SpecialAttack[id].atkLeft = PlayerPrefs.GetInt("Atk" + id,2);
        SpecialAttack[id].AttacksLeftText.text = SpecialAttack[id].atkLeft.ToString();
        if (SpecialAttack[id].atkLeft>0)
        {
            QuestManager.ins.GameBtns.SetActive(false);
            QuestManager.ins.mapPnl.enabled = false;
            QuestManager.ins.TagPlayer(false);
            if (SpecialAttack[id].CastEffect)
            {
                SpecialAttack[id].CastEffect.SetActive(true);
            }
            anim.SetBool("Attack", true);
            yield return new WaitForSeconds(SpecialAttack[id].CastDelay);
            Instantiate(SpecialAttack[id].AttackPrefab, SpecialAttack[id].AttackPoint.position, SpecialAttack[id].AttackPoint.rotation);
            anim.SetBool("Attack", false);
            yield return new WaitForSeconds(0.25f);
            QuestManager.ins.TagPlayer(true);
            QuestManager.ins.GameBtns.SetActive(true);
            QuestManager.ins.mapPnl.enabled = true;
            if (SpecialAttack[id].CastEffect)
            {
                SpecialAttack[id].CastEffect.SetActive(false);
            }
            
            SpecialAttack[id].atkLeft--;
            PlayerPrefs.SetInt("Atk"+id, SpecialAttack[id].atkLeft);
            SpecialAttack[id].AttacksLeftText.text = SpecialAttack[id].atkLeft.ToString();
            StartCoroutine(ReFillAttack(id));

        }
        else
        {
            // If the button is already showing, it is hidden for 0.25 seconds so the press gives
            // visible feedback.
            if(!WatchVideoBtn.activeSelf)
            {
                WatchVideoBtn.SetActive(true);
            }
            else
            {
                WatchVideoBtn.SetActive(false);
                yield return new WaitForSeconds(0.25f);
                WatchVideoBtn.SetActive(true);


            }
            // The button hides itself after 5 seconds unless something else already hid it.
            yield return new WaitForSeconds(5);
            if (WatchVideoBtn.activeSelf)
            {
                WatchVideoBtn.SetActive(false);
            }

        }
    }
   /// <summary>
   /// Locks the button and grows its image fill from 0 by RefillAmount/100 per step. Each step
   /// waits at least a frame, so a step of 0.05 takes 20 steps.
   /// </summary>
   IEnumerator ReFillAttack(int id)
    {
        SpecialAttack[id].AttackBtn.interactable = false;
        SpecialAttack[id].AttackBtn.GetComponent<Image>().fillAmount = 0;
        float speed = SpecialAttack[id].RefillAmount / 100;
        while (SpecialAttack[id].AttackBtn.GetComponent<Image>().fillAmount < 1)
        {

            SpecialAttack[id].AttackBtn.GetComponent<Image>().fillAmount += speed;
            yield return new WaitForSeconds(0.001f);
        }
        // Sets the fill to exactly 1, since the last step can overshoot.
        SpecialAttack[id].AttackBtn.GetComponent<Image>().fillAmount = 1;
        SpecialAttack[id].AttackBtn.interactable = true;
        yield return new WaitForSeconds(0.001f);
    }
    public void watchVideo()
    {
        ConsoliAds.Instance.ShowRewardedVideo(3);
        
        ad = true;
    }
    public void AfterVideoWatched()
    {
        // Attack 0 gains 2 charges. Attack 1 gains 1 only when it is unlocked at quest 59, and
        // each new count is saved right away.
        SpecialAttack[0].atkLeft += 2;
        PlayerPrefs.SetInt("Atk0", SpecialAttack[0].atkLeft);
        SpecialAttack[0].AttacksLeftText.text = SpecialAttack[0].atkLeft.ToString();
        if (QuestManager.ins.CurrentQuest>=59)
        {
            SpecialAttack[1].atkLeft++;
            PlayerPrefs.SetInt("Atk1", SpecialAttack[1].atkLeft);
            SpecialAttack[1].AttacksLeftText.text = SpecialAttack[1].atkLeft.ToString();

        }
        firebase.f_base.AnalyticsProgress(1);
    }
    public void ResetButtons()
    {
        for (int i = 0; i <SpecialAttack.Length; i++)
        {
            if (SpecialAttack[i].AttackBtn.gameObject.activeSelf)
            {
                SpecialAttack[i].AttackBtn.interactable = true;
                SpecialAttack[i].AttackBtn.GetComponent<Image>().fillAmount = 1;
                // Reloads the saved count with the same default of 2, so the label matches storage
                // after any change.
                SpecialAttack[i].atkLeft = PlayerPrefs.GetInt("Atk" + i,2);
                SpecialAttack[i].AttacksLeftText.text = SpecialAttack[i].atkLeft.ToString();
            }
        }
    }
}
