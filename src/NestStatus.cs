/*
 * Tracks the player's nest: its level, its slowly draining health, coin-paid repairs, and upgrades
 * paid with coins or wood. Level, progress and max HP are kept in PlayerPrefs. Coins live in
 * `QuestManager.ins.currentScore` and are saved through `DBManager.SetFunds`, and wood lives in
 * `GamePlay.Ins.WoodCount`. Start restores the saved level through `SetNest`. Update drains health
 * and refreshes the on-button bar and counters. A successful upgrade hides the old nest object,
 * applies the next level, and plays a 5-second camera sequence that grants experience and checks
 * quests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SIS;

public class NestStatus : MonoBehaviour
{
    public GameObject UpgradeParticles;

    public GameObject NestStatusPnl;
    public GameObject WatchVideoPnl;
    public GameObject NestCam;

    public Button BuyBtn;
    public Button BuyWithWoodBtn;
    public Text BuyAmount;
    public Text BuyWithWoodAmount;

    [System.Serializable]
    public class Nests
    {
        public GameObject Nest;
        public int Health;
        public int PointsNeededForNext;
        public int RepairPrice;
        public int RepairValue;
        public int BuyingPrice;
        public Sprite NestImage;
    }


    /// <summary>
    /// `nestLevel` indexes this array, and the last index is the top level, at which `SetNest`
    /// hides the buy controls.
    /// </summary>
    public Nests[] nests = new Nests[5];


    [Separator]
    public GameObject MainCam;
    public GameObject MainCanvas;
    public GameObject InAppCanvas;
    public GameObject UpdateParticles;
    public GameObject LevelUpPopup;
    public Text CurrentScore;
    public Text WoodsText;

    public int nestLevel = 0;
    public float nestCurrentProgress;
    public float nestCurrentHealth;

    public Image NestImage;
    public Image NestProgressBar;
    public Image NestHealthBar;
    public Image NestHealthBarOnBtn;
    public Text NestRepairPrice;

    bool warningShown;
    bool trigger2;

    public static NestStatus ins;

    private void Awake()
    {
        ins = this;
    }

    void Start()
    {
        nestLevel = PlayerPrefs.GetInt("NestLvl");
        SetNest(nestLevel);

    }

    void Update()
    {
        if (NestHealthBarOnBtn && nestCurrentHealth > 2.5f)
        {
            // Drains 0.007 HP per second while health is above 2.5. For example, full health 100
            // takes about 13,900 seconds (97.5 / 0.007) to reach the threshold. The drained value
            // is not written back to PlayerPrefs.
            nestCurrentHealth -= 0.007f * Time.deltaTime;
            NestHealthBarOnBtn.fillAmount = nestCurrentHealth / nests[nestLevel].Health;
        }
        else
        {
            // warningShown makes the warning Animator switch on once. repairNest clears it so the
            // warning can fire again.
            if (!warningShown)
            {
                warningShown = true;

                NestHealthBarOnBtn.transform.parent.GetComponent<Animator>().enabled = true;
            }
        }

        // Lets the repair button work again once the panel bar is below full, after `repairNest`
        // or `OpenNestStatus` disabled it.
        if (NestHealthBar.fillAmount < 1 && !NestRepairPrice.transform.parent.GetComponent<Button>().interactable)
        {
            NestRepairPrice.transform.parent.GetComponent<Button>().interactable = true;
        }

        if (InAppCanvas.activeSelf)
        {
            CurrentScore.text = QuestManager.ins.currentScore.ToString();
            WoodsText.text = GamePlay.Ins.WoodCount.ToString();
        }
    }

    public void UpgradeNest(bool buyWithCoins = false)
    {
        // Coins are checked against `BuyingPrice` and wood against `PointsNeededForNext`. For
        // example, 120 wood with a cost of 100 passes and leaves 20.
        if ((buyWithCoins && QuestManager.ins.currentScore >= nests[nestLevel].BuyingPrice) || (!buyWithCoins && GamePlay.Ins.WoodCount >= nests[nestLevel].PointsNeededForNext))
        {
            if (buyWithCoins)
            {
                QuestManager.ins.currentScore -= nests[nestLevel].BuyingPrice;
                DBManager.SetFunds("coins", QuestManager.ins.currentScore);
            }
            else
            {
                GamePlay.Ins.WoodCount -= nests[nestLevel].PointsNeededForNext;
                PlayerPrefs.SetInt("WoodCount", GamePlay.Ins.WoodCount);

                QuestManager.ins.WoodsCountText.text = GamePlay.Ins.WoodCount.ToString();
            }

            // The current level's nest object is hidden before the index moves, and `SetNest` then
            // shows the new one.
            nests[nestLevel].Nest.SetActive(false);

            nestLevel++;

            // Saves the remaining wood count as progress, so the new level's bar starts from the
            // leftover wood (20 in the example above).
            PlayerPrefs.SetFloat("NestProgress", GamePlay.Ins.WoodCount);

            if (InAppCanvas.activeSelf)
            {
                MainCanvas.SetActive(true);
                InAppCanvas.SetActive(false);
            }

            SetNest(nestLevel);


            StartCoroutine(PopUpController(LevelUpPopup, 2));
            InAppCanvas.SetActive(false);
            MainCanvas.SetActive(true);
            MainCam.SetActive(true);

            if (GamePlay.Ins.mainCam.activeSelf)
            {
                StartCoroutine(NestCamera());
            }

        }
        else if (buyWithCoins)
        {
            // Only a failed coin purchase offers the video panel; a failed wood purchase does
            // nothing.
            WatchVideoPnl.SetActive(true);
        }

    }

    /// <summary>
    /// Writes full health for the given level, so every call resets health to that level's maximum.
    /// Some lines read level and others nestLevel, so callers pass nestLevel.
    /// </summary>
    public void SetNest(int level)
    {
        // Also writes the level's full `Health` as NestHP, so every call resets health to that
        // level's maximum.
        nestCurrentProgress = PlayerPrefs.GetFloat("NestProgress");
        PlayerPrefs.SetInt("NestLvl", level);
        PlayerPrefs.SetInt("NestHP", nests[level].Health);
        nests[level].Nest.SetActive(true);
        nestCurrentHealth = PlayerPrefs.GetInt("NestHP");

        NestImage.sprite = nests[nestLevel].NestImage;

        // With the default 5 entries, level 4 hides the progress bar and both buy buttons.
        if (nestLevel >= nests.Length - 1)
        {
            NestProgressBar.gameObject.SetActive(false);
            BuyBtn.gameObject.SetActive(false);
            BuyWithWoodBtn.gameObject.SetActive(false);
        }
        else
        {
            // Progress 50 against 100 needed gives a fill of 0.5.
            NestProgressBar.fillAmount = nestCurrentProgress / nests[level].PointsNeededForNext;
            NestRepairPrice.text = "x " + nests[nestLevel].RepairPrice;
            BuyBtn.gameObject.SetActive(true);
            BuyWithWoodBtn.gameObject.SetActive(true);
            // The wood button is only disabled here; `addProgress` is what turns it back on.
            if (GamePlay.Ins.WoodCount < nests[nestLevel].PointsNeededForNext)
            {
                BuyWithWoodBtn.interactable = false;
            }
            BuyWithWoodAmount.text = nests[nestLevel].PointsNeededForNext.ToString();
            BuyAmount.text = nests[nestLevel].BuyingPrice.ToString();
        }
    }

    public void repairNest()
    {
        if (QuestManager.ins.currentScore >= nests[nestLevel].RepairPrice)
        {
            // With enough coins but a full bar, nothing happens and no coins are spent.
            if (NestHealthBar.fillAmount < 1)
            {
                QuestManager.ins.currentScore -= nests[nestLevel].RepairPrice;
                DBManager.SetFunds("coins", QuestManager.ins.currentScore);
                // Adds `RepairValue` and caps at max. For example, 70 + 50 with `Health` 100 gives
                // 100, the bar fills to 1, and the button is disabled.
                nestCurrentHealth += nests[nestLevel].RepairValue;
                if (nestCurrentHealth > nests[nestLevel].Health)
                {
                    nestCurrentHealth = nests[nestLevel].Health;
                }

                // Rearms the one-shot warning in Update and stops its animation.
                warningShown = false;

                NestHealthBarOnBtn.transform.parent.GetComponent<Animator>().enabled = false;

                NestHealthBar.fillAmount = nestCurrentHealth / nests[nestLevel].Health;
                if (NestHealthBar.fillAmount >= 1)
                {
                    NestRepairPrice.transform.parent.GetComponent<Button>().interactable = false;
                }

                StartCoroutine(PopUpController(UpdateParticles, 1));

                print("Repair");
            }
        }
        else
        {
            WatchVideoPnl.SetActive(true);
        }
    }

    public void OpenNestStatus()
    {
        QuestManager.ins.mapPnl.enabled = false;
        MainCam.SetActive(false);
        MainCanvas.SetActive(false);
        InAppCanvas.SetActive(true);
        NestStatusPnl.SetActive(true);

        // The panel bar copies the button bar, which Update keeps in step with the draining
        // health.
        NestHealthBar.fillAmount = NestHealthBarOnBtn.fillAmount;
        NestProgressBar.fillAmount = nestCurrentProgress / nests[nestLevel].PointsNeededForNext;

        if (NestHealthBar.fillAmount >= 1)
        {
            NestRepairPrice.transform.parent.GetComponent<Button>().interactable = false;
        }
    }

    public void CloseNestStatus()
    {
        QuestManager.ins.mapPnl.enabled = true;
        MainCam.SetActive(true);
        MainCanvas.SetActive(true);
        InAppCanvas.SetActive(false);
        NestStatusPnl.SetActive(false);
        // Re-enabled without a check; Update and `OpenNestStatus` disable it again when health is
        // full.
        NestRepairPrice.transform.parent.GetComponent<Button>().interactable = true;
    }

    public void addProgress(int amount)
    {
        nestCurrentProgress += amount;

        PlayerPrefs.SetFloat("NestProgress", nestCurrentProgress);
        StartCoroutine(PopUpController(UpdateParticles, 1.5f));

        // Enables the wood button based on `nestCurrentProgress`, while `UpgradeNest` checks
        // `WoodCount` itself.
        if (nestCurrentProgress >= nests[nestLevel].PointsNeededForNext)
        {
            BuyWithWoodBtn.interactable = true;
        }
    }

    public void watchVideo()
    {
        // Grants the reward directly through `ifVideoWatched`.
        ifVideoWatched();
    }

    public void ifVideoWatched()
    {
        // Adds 100 coins, saves them through `DBManager`, and closes the panel.
        QuestManager.ins.currentScore += 100;
        DBManager.SetFunds("coins", QuestManager.ins.currentScore);
        WatchVideoPnl.SetActive(false);
    }

    IEnumerator PopUpController(GameObject popUp, float sec)
    {
        // If this runs again on the same object before the wait ends, the earlier run hides it
        // first.
        popUp.SetActive(true);
        yield return new WaitForSeconds(sec);
        popUp.SetActive(false);
    }

    IEnumerator NestCamera()
    {

        // Hides the main camera, the map and the game buttons for 5 seconds while `NestCam` shows
        // the upgraded nest, then restores them.
        GamePlay.Ins.mainCam.SetActive(false);
        QuestManager.ins.mapPnl.enabled = false;
        QuestManager.ins.GameBtns.SetActive(false);
        NestCam.SetActive(true);

        if (UpgradeParticles)
            UpgradeParticles.SetActive(true);

        yield return new WaitForSeconds(5);
        GamePlay.Ins.mainCam.SetActive(true);
        NestCam.SetActive(false);

        if (UpgradeParticles)
            UpgradeParticles.SetActive(false);
        QuestManager.ins.mapPnl.enabled = true;
        QuestManager.ins.GameBtns.SetActive(true);

        // Experience and the quest check follow the camera sequence, so they only happen when
        // `UpgradeNest` started it.
        StartCoroutine(QuestManager.ins.UpdateExperience(50, 100));

        print("5");
        QuestManager.ins.CheckIfQuestCompleted();
    }
}
