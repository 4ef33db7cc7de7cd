using UnityEngine;
using UnityEngine.UI;

public class InventoryUiCanvasC : MonoBehaviour
{
    public GameObject player;
    public Text moneyText;
    public GameObject database;
    /// <summary>
    /// Cached in Start and used by UpdateUI to turn each slot's item id into an icon, so UpdateUI
    /// must not run before Start.
    /// </summary>
    private ItemDataC db;
    public static InventoryUiCanvasC Ins;
    /// <summary>
    /// Set by watchVideo and cleared on the next reward event, so a reward only grants items when
    /// this canvas asked for the video.
    /// </summary>
    public bool ad;

    public Image[] itemIcons = new Image[5];
    public Text[] itemQty = new Text[5];
    public Button[] BuyBtn = new Button[5];
    private int chosenItem;
    // Start is called before the first frame update
    void Start()
    {
        db = database.GetComponent<ItemDataC>();
        Ins = this;
        UpdateUI();
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means rewards finishing while the canvas is
    /// hidden (after CloseMenu, for example) are not received.
    /// </summary>
    void OnEnable()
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
            BuyMoreItem();
        }
    }
    void Update()
    {
        // Requests the rewarded ad every frame while the canvas is active.
        ConsoliAds.Instance.LoadRewarded(3);
    }
    public void UpdateUI()
    {
        // With no player assigned, the first entry of QuestManager's player list is used.
        if(!player)
        {
            player = QuestManager.ins.Player[0];
        }
        // Each icon index is also used as an index into the inventory's itemSlot array, which
        // needs at least as many entries as there are icons.
        for (int i = 0; i < itemIcons.Length; i++)
        {
            itemIcons[i].sprite = db.usableItem[player.GetComponent<InventoryC>().itemSlot[i]].iconSprite;
        }

        for (int i = 0; i < itemQty.Length; i++)
        {
            itemQty[i].text = player.GetComponent<InventoryC>().itemQuantity[i].ToString();
        }

        if (moneyText)
        {
        moneyText.text = QuestManager.ins.currentScore.ToString();
        }


        // Every refresh hides any buy button that is showing.
        foreach (Button each in BuyBtn)
        {
            if (each.gameObject.activeSelf)
            {
                each.gameObject.SetActive(false);
            }
        }
    }


    public void UseItem(int itemSlot)
    {
        if (!player) return;

        player.GetComponent<InventoryC>().UseItem(itemSlot);
        UpdateUI();
    }
    

    public void CloseMenu()
    {
        // Undoes the paused, free-cursor state: time resumes and the cursor is locked and hidden
        // before the canvas turns itself off.
        Time.timeScale = 1;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        this.gameObject.SetActive(false);
    }
    public void watchVideo(int id)
    {
        ConsoliAds.Instance.ShowRewardedVideo(3);
        ad = true;
        // The id is kept until the reward arrives, then BuyMoreItem reads it.
        chosenItem = id;
    }
    public void BuyMoreItem()
    {
        if (!player) return;
        // The grant follows the id last passed to watchVideo; for example, id 2 adds 3 of item 2.
        // Before any watchVideo call chosenItem is 0, so nothing is granted, but the analytics
        // event is still sent.
        switch (chosenItem)
        {
            case 1:
                player.GetComponent<InventoryC>().AddItem(1, 5);
                UpdateUI();
                break;
        
            case 2:
                player.GetComponent<InventoryC>().AddItem(2, 3);
                UpdateUI();
                break;
        
            case 3:
                player.GetComponent<InventoryC>().AddItem(3, 2);
                UpdateUI();
                break;
        
            case 4:
                player.GetComponent<InventoryC>().AddItem(4, 5);
                UpdateUI();
                break;
        
            case 5:
                player.GetComponent<InventoryC>().AddItem(5, 2);
                UpdateUI();
                break;
        
            default:
                break;
        }
        
        firebase.f_base.AnalyticsProgress(1);
      
    }
}
