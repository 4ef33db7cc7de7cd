using System.Collections;
using SIS;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the quest chain and the shared HUD. The current quest is kept in the "currentQuest"
/// PlayerPrefs key and the chosen animal in "Player"; only that animal is active.
/// </summary>
public class QuestManager : MonoBehaviour
{
    public static QuestManager ins;
    public static bool IsFirstBuy;

    public LevelProperties[] Quests;
    public int CurrentQuest;
    public GameObject[] Player;
    public int currentPlayer;

    public int currentScore;
    public int MaxHP;
    public int MaxMP;
    public int MaxExp;
    public int currentExp;

    public GameObject GameBtns;
    public Image mapPnl;
    public GameObject WatchvideoPnl;
    public GameObject FindParticles;
    public GameObject HeartParticles;
    public GameObject WinParticles;
    public GameObject Mate;
    public GameObject FailurePanel;
    public GameObject RevivePanel;
    public GameObject QuestEndPanel;
    public Text WoodsCountText;
    public Text InstructionText;

    public bool ad;
    bool gameEnded;

    void Awake()
    {
        ins = this;
        CurrentQuest = PlayerPrefs.GetInt("currentQuest");
        currentPlayer = PlayerPrefs.GetInt("Player");
        // The animals not chosen are hidden before they wake.
        for (int i = 0; i < Player.Length; i++)
        {
            Player[i].SetActive(i == currentPlayer);
        }
        currentScore = DBManager.GetFunds("coins");
    }

    void OnEnable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += onRewardedVideoCompleted;
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= onRewardedVideoCompleted;
    }

    void Start()
    {
        LoadNextLevel();
    }

    void Update()
    {
        // Nothing reports a kill, so a quest with enemies to kill is checked every frame.
        if (!gameEnded && Quests[CurrentQuest].EnemyToKill.Length > 0)
        {
            CheckIfQuestCompleted();
        }
    }

    /// <summary>
    /// Coins go to the funds at once. Reaching MaxExp levels up through PlayerStatus, which sets
    /// the level experience back to 0.
    /// </summary>
    public IEnumerator UpdateExperience(int exp, int coins)
    {
        DBManager.IncreaseFunds("coins", coins);
        currentScore = DBManager.GetFunds("coins");
        currentExp += exp;
        if (currentExp >= MaxExp)
        {
            PlayerStatus.ins.UpgradeStatus();
        }
        else
        {
            PlayerPrefs.SetInt("LevelExp", currentExp);
            PlayerStatus.ins.setStatus(true);
        }
        yield break;
    }

    /// <summary>
    /// The quest is done when every count reaches its requirement and every enemy to kill is gone.
    /// The next quest starts through its cut-scene; after the last one the end sequence plays.
    /// </summary>
    public void CheckIfQuestCompleted()
    {
        LevelProperties quest = Quests[CurrentQuest];
        if (gameEnded || GamePlay.Ins.CheckPoint < quest.CheckPointsInLevel || GamePlay.Ins.EatCount < quest.EatsInLevel
            || GamePlay.Ins.FindCount < quest.PicksInLevel || NestStatus.ins.nestLevel < quest.HouseLevel)
        {
            return;
        }
        foreach (GameObject enemy in quest.EnemyToKill)
        {
            if (enemy && enemy.activeSelf)
            {
                return;
            }
        }

        if (CurrentQuest == Quests.Length - 1)
        {
            gameEnded = true;
            StartCoroutine(cutSceneManager.ins.GameEndCutSceneController());
            return;
        }
        CurrentQuest++;
        PlayerPrefs.SetInt("currentQuest", CurrentQuest);
        cutSceneManager.ins.StartCutScene(CurrentQuest);
    }

    /// <summary>
    /// Shows only the current quest's level, its enemies and instruction, and starts its counts
    /// from 0.
    /// </summary>
    public void LoadNextLevel()
    {
        for (int i = 0; i < Quests.Length; i++)
        {
            Quests[i].Level.SetActive(i == CurrentQuest);
        }
        LevelProperties quest = Quests[CurrentQuest];
        for (int i = 0; i < quest.Enemies.Length; i++)
        {
            quest.Enemies[i].SetActive(i < quest.MaxEnemiesToSpawn);
        }
        InstructionText.text = quest.Instruction;
        GamePlay.Ins.CheckPoint = 0;
        GamePlay.Ins.EatCount = 0;
        GamePlay.Ins.FindCount = 0;
        WoodsCountText.text = PlayerPrefs.GetInt("WoodCount").ToString();
        Player[currentPlayer].GetComponent<PlayerSpecialAttack>().ActivateAttackButtons();
    }

    public void QuestFail()
    {
        FailurePanel.SetActive(true);
        GameBtns.SetActive(false);
    }

    public void TagPlayer(bool tagged)
    {
        Player[currentPlayer].tag = tagged ? "Player" : "Untagged";
    }

    /// <summary>
    /// The button on WatchvideoPnl: a watched video turns the tree into pickable sticks.
    /// </summary>
    public void WatchVideo()
    {
        ConsoliAds.Instance.ShowRewardedVideo(3);
        ad = true;
    }

    void onRewardedVideoCompleted()
    {
        if (ad)
        {
            ad = false;
            WatchvideoPnl.SetActive(false);
            GamePlay.Ins.CanPick = true;
            GamePlay.Ins.PickSticks();
        }
    }
}
