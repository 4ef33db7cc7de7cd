/*
 * Drives the player's interactions through trigger contacts: entering checkpoints and findable
 * objects, and standing in food, pickable, usable, water and drink zones while pressing E, P or D.
 * Each interaction stores the touched collider in Target and starts the PerformAction coroutine
 * with an id (1 eat, 2 drink, 3 stick, 4 checkpoint, 5 find). The coroutine plays effects, awards
 * experience and coins through QuestManager, updates counters and ends by asking QuestManager to
 * check quest completion. The flags triger and Action are shared between the trigger handlers and
 * the coroutine, so a running eat or drink is not started twice and its UI is not torn down on
 * exit. Eaten food and used stick sources are brought back later by ResetObject.
 */
using System.Collections;
using ControlFreak2;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Cached from the QuestManager singleton in Start and used for quest state, UI panels and
    /// particles throughout.
    /// </summary>
    private QuestManager questManager;
    /// <summary>
    /// Set to this GameObject in Start; it is the transform turned toward food, pickables and stick
    /// sources.
    /// </summary>
    private GameObject mainModel;
    
    /// <summary>
    /// Ally[0] is woken up at quest 7's checkpoint and is where heart particles appear for quest
    /// 14.
    /// </summary>
    public GameObject[] Ally;
    public GameObject mainCam;
    /// <summary>
    /// Close-up camera swapped in for mainCam while eating and during quest 10's checkpoint; its
    /// pose is restored from eatCamInitialPos afterward.
    /// </summary>
    public GameObject EatCam;

    public GameObject waterEffect;

    public Transform eatCamInitialPos;
    /// <summary>
    /// Food is moved to this point when eating starts.
    /// </summary>
    public Transform eatMouthPos;

    public GameObject eat;
    public GameObject drinkBtn;
    public GameObject pickBtn;
    /// <summary>
    /// Held-item visuals indexed by itemNo: 0 for bushes, 1 for hay.
    /// </summary>
    public GameObject[] EatItems;
    
    

    /// <summary>
    /// Progress bar for eating and drinking; PerformAction fills it from 0 to 1 and resets it to 0
    /// when done.
    /// </summary>
    public Image ActionBar;

    /// <summary>
    /// Reset to false in Start each time the scene loads, because static values outlive the scene.
    /// </summary>
    public static bool mateIsDead;
    public static bool isCompleted;
    
    /// <summary>
    /// True while an eat, drink, pick or stick action runs; it keeps the drink button hidden and
    /// blocks the food exit cleanup.
    /// </summary>
    public bool Action;
    public bool CanPick;
    /// <summary>
    /// Guard against starting a second eat or drink while one is running; set on the E or D press
    /// and cleared when PerformAction 1, 2, 3 or 5 finishes.
    /// </summary>
    public bool triger;


    /// <summary>
    /// Counters raised by the actions: EatCount by eating, WoodCount by sticks (persisted in
    /// PlayerPrefs), FindCount by finds, CheckPoint by checkpoints.
    /// </summary>
    public int EatCount;
    public int WoodCount;
    public int FindCount;
    public int CheckPoint;
    public int EnemyKills;

    public bool questIsAvailable;

    public enum PickableObjects
    {
        Stick,
        Necklace,
        Ring,
        Fireworks,
        Enemy,
        Flower
    }

    /// <summary>
    /// Singleton reference set in Awake so other scripts can reach the active instance.
    /// </summary>
    public static GamePlay Ins;

    private void Awake()
    {
        Ins = this;
    }

    private QuestStatC QuestStat;
    // Start is called before the first frame update
    void Start()
    {
        questManager = QuestManager.ins;
        // Restores the stick count saved by PerformAction 3; PlayerPrefs.GetInt gives 0 when the
        // key has never been written.
        WoodCount = PlayerPrefs.GetInt("WoodCount");
        QuestStat = GetComponent<QuestStatC>();
        
        
        mateIsDead = false;
        // The coroutines wait with scaled WaitForSeconds, which would not advance with a time
        // scale of 0.
        Time.timeScale = 1f;
        mainModel = gameObject;
        
        // Action UI starts hidden with an empty bar; CanPick false means trees open the video
        // panel instead of giving sticks.
        eat.SetActive(false);
        ActionBar.gameObject.SetActive(false);
        ActionBar.fillAmount = 0f;
        CanPick = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The object of the action being started. Each PerformAction keeps the one it started with.
    /// </summary>
    private Collider Target;

    /// <summary>
    /// Index into EatItems chosen from the food's name when eating starts; a name with neither
    /// "Bush" nor "Hay" keeps the previous value.
    /// </summary>
    private int itemNo;
    
    /// <summary>
    /// True while inside a Drink zone; cleared on exit only if the drink button was showing.
    /// </summary>
    public bool OnWater;
    
    
    public int[] questID = new int[5];

    private void OnTriggerEnter(Collider other)
    {
        
        
        // Checkpoints count only while the current quest has checkpoints; the collider is then
        // disabled so the same checkpoint fires once.
        if (other.gameObject.CompareTag("CheckPoint") && questManager.Quests[questManager.CurrentQuest].CheckPointsInLevel > 0)
        {
            // Quests 2 and 30 knock the checkpoint object over: its child rigidbody is made
            // dynamic, pushed along the player's forward, and the first child hidden.
            if (questManager.CurrentQuest == 2 || questManager.CurrentQuest == 30)
            {
                other.GetComponentInChildren<Rigidbody>().isKinematic = false;
                other.GetComponentInChildren<Rigidbody>().AddForce(transform.forward * 50);
                other.transform.GetChild(0).gameObject.SetActive(false);
            }
            if (questManager.CurrentQuest == 7)
            {
                Ally[0].GetComponent<NavMeshAgent>().enabled = true;
                Ally[0].GetComponent<Emerald_AI>().enabled = true;
            }

            if (questManager.CurrentQuest == 12)
            {
                other.GetComponentInChildren<Emerald_AI>().enabled = true;
                other.GetComponentInChildren<NavMeshAgent>().enabled = true;
            }
            other.GetComponent<Collider>().enabled = false;
            CheckPoint++;
            Target = other;
            // Random.Range with ints excludes the upper bound, so XP is 15 to 29 and coins 30 to
            // 59.
            var XP = Random.Range(15, 30);
            var coins = Random.Range(30, 60);
            StartCoroutine(questManager.UpdateExperience(XP,coins));
            StartCoroutine(PerformAction(4));
        }
        
        
        
        
        // Findables respond only while the current quest has a quest giver; the box collider is
        // disabled so the find runs once.
        if (other.tag == "Findable" && questManager.Quests[questManager.CurrentQuest].QuestGiver)
        {
            if (other.GetComponentInChildren<UI_Enabler>())
            {
                other.GetComponentInChildren<UI_Enabler>().Pointer.SetActive(false);
            }
            
            other.GetComponent<BoxCollider>().enabled = false;
            
            Target = other;
            
            StartCoroutine(PerformAction(5));
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // The eat prompt shows for as long as the player stays in the food zone; pressing E starts
        // eating unless triger shows one is already running.
        if (other.gameObject.tag == "Food")
            
        {
            
            eat.SetActive(true);
            if (CF2Input.GetKeyDown(KeyCode.E) && !triger)
            {
                triger = true;
                ActionBar.gameObject.SetActive(true);
                mainCam.SetActive(false);
                EatCam.SetActive(true);
                if (other.gameObject.tag == "Food")
                {
                    mainModel.transform.LookAt(other.gameObject.transform);
                    // The food is snapped to the mouth point and the player turned toward it
                    // before the coroutine starts shrinking it.
                    other.transform.position = eatMouthPos.position;
                    if (other.name.Contains("Bush"))
                    {
                        itemNo = 0;
                    }
                    else if (other.name.Contains("Hay"))
                    {
                        itemNo = 1;
                    }
                    
                }

                if (other.GetComponentInChildren<UI_Enabler>())
                {
                    other.GetComponentInChildren<UI_Enabler>().Pointer.SetActive(false);
                }
               
                GetComponent<Animator>().SetBool("isEating",true);
                
                questManager.GameBtns.SetActive(false);
                Target = other;
                Action = true;
                
                StartCoroutine(PerformAction(1));
            }
            
        }
        
        // Picking needs a quest giver in the current quest; the P press disables the item's
        // collider so the pick cannot repeat.
        if (other.tag == "Pickable" && questManager.Quests[questManager.CurrentQuest].QuestGiver)
        {
            
            if (!pickBtn.activeSelf)
            {
                pickBtn.SetActive(true);
            }

            if (CF2Input.GetKeyDown(KeyCode.P))
            {
                pickBtn.SetActive(false);
                mainModel.transform.LookAt(other.gameObject.transform);
                other.GetComponent<BoxCollider>().enabled = false;
                GetComponent<Animator>().SetBool("isEating",true);
                
                questManager.GameBtns.SetActive(false);
                Target = other;
                Action = true;
                if (other.GetComponentInChildren<UI_Enabler>())
                {
                    other.GetComponentInChildren<UI_Enabler>().Pointer.SetActive(false);
                }
                
                StartCoroutine(PerformAction(5));
            }
            
            
        }

        // Usable objects respond only for player 0; PickSticks is public and reads Target rather
        // than a parameter, so Target is stored before branching.
        if (other.tag == "Useable" && questManager.currentPlayer == 0)
        {
            
            if (!pickBtn.activeSelf)
            {
                pickBtn.SetActive(true);
            }

            if (CF2Input.GetKeyDown(KeyCode.P))
            {
                pickBtn.SetActive(false);
                
                Target = other;

                // A tree gives sticks directly only while CanPick is true; otherwise the
                // watch-video panel opens, and PickSticks sets CanPick back to false after each
                // pick.
                if (other.gameObject.name.Contains("Tree") && !CanPick)
                {
                    questManager.WatchvideoPnl.SetActive(true);
                    questManager.WatchvideoPnl.GetComponentInChildren<Text>().text =
                        "Watch Video to Convert Trees into Pickable Sticks.";
                }
                else
                {
                    PickSticks();
                }
               
            }
        }
        

        // Swimming animation and water effect stay on while in water and are switched off in
        // OnTriggerExit.
        if (other.gameObject.tag == "Water")
        {
            GetComponent<Animator>().SetBool("Swiming",true);
            waterEffect.SetActive(true);
        }
        
        if (other.gameObject.tag == "Drink")
        {
            OnWater = true;
           
            // The drink button is kept hidden while any action runs.
            if (!Action)
            {
                drinkBtn.SetActive(true);
            }
            
            if (CF2Input.GetKeyDown(KeyCode.D) && !triger)
            {
                questManager.GameBtns.SetActive(false);
                questManager.mapPnl.enabled = false;
                triger = true;
                ActionBar.gameObject.SetActive(true);
                Action = true;
                
                GetComponent<Animator>().SetBool("isEating",true);
                
                StartCoroutine(PerformAction(2));
            }
        }
    }
    

    private void OnTriggerExit(Collider other)
    {
       

        if (other.gameObject.tag == "Water")
        {
            GetComponent<Animator>().SetBool("Swiming",false);
            waterEffect.SetActive(false);
        }
        // Leaving the food zone cleans up the eat UI and camera pose only if no action is running;
        // during eating the coroutine does this itself.
        if (other.gameObject.tag == "Food")
        {
            if (eat.activeSelf)
            {
                if (!Action)
                {
                    eat.SetActive(false);
                    ActionBar.gameObject.SetActive(false);
                    pickBtn.SetActive(false);
                    EatCam.transform.localPosition = eatCamInitialPos.localPosition;
                    EatCam.transform.localRotation = eatCamInitialPos.localRotation;
                }
            }
        }

        // The drink UI is cleared on exit only if its button was visible, which is also the only
        // case that resets OnWater.
        if (other.gameObject.tag == "Drink")
        {
            if (drinkBtn.activeSelf)
            {
                drinkBtn.SetActive(false);
                ActionBar.gameObject.SetActive(false);
                OnWater = false;
            }
        }


        if (other.gameObject.tag == "Pickable" || other.gameObject.tag == "Useable")
        {
            pickBtn.SetActive(false);
            
        }
    }

    /// <summary>
    /// Hides the interaction prompts and disables the map and game buttons in one call.
    /// </summary>
    public void shutPanals()
    {
        eat.SetActive(false);
        pickBtn.SetActive(false);
        questManager.mapPnl.enabled = false;
        questManager.GameBtns.SetActive(false);
    }

    /// <summary>
    /// After 1.5 seconds puts the eat camera back at its initial pose and returns to the main
    /// camera and game buttons.
    /// </summary>
    IEnumerator waitForCam()
    {
        yield return new WaitForSeconds(1.5f);
        EatCam.transform.localPosition = eatCamInitialPos.localPosition;
        EatCam.transform.localRotation = eatCamInitialPos.localRotation;
        EatCam.SetActive(false);
        mainCam.SetActive(true);
        questManager.GameBtns.SetActive(true);
        
    }


    /// <summary>
    /// Runs one timed action on Target: 1 eat, 2 drink, 3 stick gathering, 4 checkpoint, 5 find or
    /// pick; any id, including an unknown one, ends with CheckIfQuestCompleted and a one-second
    /// wait.
    /// </summary>
    IEnumerator PerformAction(int id)
    {
        // Copies the field so a later trigger that replaces Target cannot redirect this action's
        // delayed steps, such as hiding the object seconds later.
        var Target = this.Target;
        if (id == 1)
        {
            questManager.mapPnl.enabled = false;
            yield return new WaitForSeconds(0.4f);
            EatItems[itemNo].SetActive(true);
            Target.enabled = false;
            // The bar grows by one frame's deltaTime every 0.15 seconds; at 60 frames per second
            // that is about 0.0167 per step, roughly 60 steps or 9 seconds to fill, while the food
            // shrinks toward zero each step.
            while (ActionBar.fillAmount < 1f)
            {
                
                yield return new WaitForSeconds(0.15f);
                ActionBar.fillAmount += Time.deltaTime;
                Target.transform.localScale = Vector3.Lerp(Target.transform.localScale, Vector3.zero, 0.5f * Time.deltaTime);
            }

            if (ActionBar.fillAmount > 0.9f)
            {
                EatItems[itemNo].SetActive(false);
                Action = false;
                EatCount++;
                GetComponent<Animator>().SetBool("isEating",false);
                triger = false;
                ActionBar.gameObject.SetActive(false);
                ActionBar.fillAmount = 0;
                eat.SetActive(false); 
                    Target.gameObject.SetActive(false);

                yield return new WaitForSeconds(1f);
                    questManager.GameBtns.SetActive(true);
                    
                    // Scale is restored after the food is hidden so it reappears full size when
                    // ResetObject reactivates it 10 seconds later.
                    Target.gameObject.transform.localScale = Vector3.one;
                    
                // Eating gives 10 XP and 25 to 49 coins.
                StartCoroutine(QuestManager.ins.UpdateExperience(10, Random.Range(25, 50)));
                    EatCam.SetActive(false);
                    mainCam.SetActive(true);
                    questManager.mapPnl.enabled = true;
                    if (PlayerStatus.ins)
                    {
                        // Hunger rises by 10 and is capped at EatStatus: 95 of 100 becomes 105 and
                        // is clamped to 100.
                        PlayerStatus.ins.CurrentEatStatus += 10;
                        if (PlayerStatus.ins.CurrentEatStatus > PlayerStatus.ins.EatStatus)
                        {
                            PlayerStatus.ins.CurrentEatStatus = PlayerStatus.ins.EatStatus;
                        }
                    }

                   EatCam.transform.localPosition = eatCamInitialPos.localPosition;
                   EatCam.transform.localRotation = eatCamInitialPos.localRotation;

                StartCoroutine(ResetObject(Target.gameObject,1));

            }
        }

       

       else if (id == 2)
        {
            // Drinking adds 0.3 times deltaTime every 0.05 seconds; at 60 frames per second that
            // is 0.005 per step, about 200 steps or 10 seconds to fill.
            while (ActionBar.fillAmount < 1f)
            {
                
                yield return new WaitForSeconds(0.05f);
                ActionBar.fillAmount += 0.3f *Time.deltaTime;
            }

            if (ActionBar.fillAmount > 0.9f)
            {
                GetComponent<Animator>().SetBool("isEating",false);
                ActionBar.gameObject.SetActive(false);
                drinkBtn.SetActive(false);
                triger = false;
                Action = false;
                ActionBar.fillAmount = 0;
                eat.SetActive(false);
                
                // Drinking gives a fixed 5 XP and 25 coins; thirst rises by 10 and is capped at
                // DrinkStatus the same way as eating.
                StartCoroutine(QuestManager.ins.UpdateExperience(5,25));
                
                if (PlayerStatus.ins)
                {
                    PlayerStatus.ins.CurrentDrinkStatus += 10;
                    if (PlayerStatus.ins.CurrentDrinkStatus > PlayerStatus.ins.DrinkStatus)
                    {
                        PlayerStatus.ins.CurrentDrinkStatus = PlayerStatus.ins.DrinkStatus;
                    }
                    
                }
               
                questManager.GameBtns.SetActive(true);
                questManager.mapPnl.enabled = true;
            }
        }
        
        
        
        else if (id == 3)
        
        {
            
            questManager.mapPnl.enabled = false;
            yield return new WaitForSeconds(0.4f);
            // Find particles appear at the object after 0.4 seconds, and its GainExp and AddItemC
            // rewards are granted one second later when present.
            questManager.FindParticles.transform.position = Target.transform.position;
            questManager.FindParticles.SetActive(true);
            yield return new WaitForSeconds(1f);
            GetComponent<Animator>().SetBool("isEating",false);
            questManager.FindParticles.SetActive(false);
            triger = false;
            Action = false;

            if (Target.GetComponent<GainExp>())
            {
                Target.GetComponent<GainExp>().GiveRewards();
            }
            
            if (Target.GetComponent<AddItemC>())
            {
                
                Target.GetComponent<AddItemC>().AddItemToPlayer(gameObject);
                
            }

            // The wood count is saved at once so Start can restore it next time, and the nest
            // gains one unit of progress.
            WoodCount++;
            PlayerPrefs.SetInt("WoodCount", WoodCount);
            questManager.WoodsCountText.text = WoodCount.ToString();
            NestStatus.ins.addProgress(1);

            // Hiding the children removes the visible sticks while the object stays active another
            // 11 seconds; ResetObject id 2 restores it 10 seconds after that, about 22.4 seconds
            // after the action began.
            for (int i = 0; i < Target.transform.childCount; i++)
            {
                Target.transform.GetChild(i).gameObject.SetActive(false);
            }
            
            questManager.GameBtns.SetActive(true);

            yield return new WaitForSeconds(1f);
            questManager.mapPnl.enabled = true;
            yield return new WaitForSeconds(10f);
            Target.gameObject.SetActive(false);
            StartCoroutine(ResetObject(Target.gameObject,2));
            
        }
        
        else if (id == 4)
        {
            // Checkpoint effects depend on the quest: hearts over the mate for quest 3 or over
            // Ally[0] for quest 14, win particles on the checkpoint for quests 12 and 13, find
            // particles otherwise.
            if (questManager.CurrentQuest == 3 || questManager.CurrentQuest == 14)
            {
                if (questManager.HeartParticles)
                {
                    if (questManager.CurrentQuest == 3)
                    {
                        questManager.HeartParticles.transform.position = questManager.Mate.transform.position;
                    }
                    else
                    {
                        questManager.HeartParticles.transform.position = Ally[0].transform.position;
                    }

                    questManager.HeartParticles.SetActive(true);
                }
            }
            else if (questManager.CurrentQuest == 12 || questManager.CurrentQuest == 13)
            {
                if (questManager.WinParticles)
                {
                    questManager.WinParticles.transform.position = Target.transform.position;
                    questManager.WinParticles.SetActive(true);
                }
            }
            
            else
            {

                questManager.FindParticles.transform.position = Target.transform.position;
                questManager.FindParticles.SetActive(true);
            }

            // Quest 10 holds the close-up camera for 5 seconds with the game buttons hidden.
            if (questManager.CurrentQuest == 10)
            {
                mainCam.SetActive(false);
                EatCam.SetActive(true);
                questManager.GameBtns.SetActive(false);
                yield return new WaitForSeconds(5f);
                questManager.GameBtns.SetActive(true);
                EatCam.SetActive(false);
                mainCam.SetActive(true);
            }

            // How the checkpoint object goes away also depends on the quest: hidden after 2
            // seconds for 2 and 30, after 5 seconds for 12, kept for 31, hidden at once otherwise.
            if (questManager.CurrentQuest==2 || questManager.CurrentQuest == 30)
            {
                yield return new WaitForSeconds(2f);
                Target.gameObject.SetActive(false);
            }
            else if (questManager.CurrentQuest == 12)
            {
                yield return new WaitForSeconds(5f);
                Target.gameObject.SetActive(false);
            }
            else if (questManager.CurrentQuest == 31)
            {
                // For quest 31 the object stays active and collidable, but clearing the tag stops
                // it matching the CheckPoint test again.
                Target.tag = "Untagged";
                Target.gameObject.SetActive(true);
                Target.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                Target.gameObject.SetActive(false);
            }

            // All three particle objects are turned off a second later, whichever one was used.
            yield return new WaitForSeconds(1f);
            questManager.FindParticles.SetActive(false);
            questManager.HeartParticles.SetActive(false);
            questManager.WinParticles.SetActive(false);
        }
        
        else if (id == 5)
        {
            // Win particles show at the object for one second before the player is released and
            // the find is counted.
            yield return new WaitForSeconds(0.4f);
            questManager.WinParticles.transform.position = Target.transform.position;
            questManager.WinParticles.SetActive(true);
            yield return new WaitForSeconds(1f);
            GetComponent<Animator>().SetBool("isEating",false);
            triger = false;
            Action = false;
            FindCount++;
            // Each positive slot value indexes both questData and questProgress; a QuestType 0
            // quest advances only when the slot number matches the object's name, e.g. slot 3 with
            // a name containing "Book" adds 1 to questProgress[3].
            foreach (var slot in QuestStat.questSlot)
            {
                if (slot > 0)
                {
                    if (QuestStat.questDataBase.GetComponent<QuestDataC>().questData[slot].QuestType == 0)
                    {
                        // A "SheepKid" find for slot 1 or a "WolfPack" find for slot 2 also halts
                        // the current quest giver: AI and navigation off, animator set to idle;
                        // slot 1 also shows the giver's first child.
                        if (slot == 1 && Target.gameObject.name.Contains("SheepKid"))
                        {
                            QuestStat.questProgress[slot] += 1;
                            questManager.Quests[questManager.CurrentQuest].QuestGiver.GetComponent<Emerald_AI>().enabled = false;
                            questManager.Quests[questManager.CurrentQuest].QuestGiver.GetComponent<NavMeshAgent>().enabled = false;
                            questManager.Quests[questManager.CurrentQuest].QuestGiver.GetComponent<Animator>().SetBool("Idle 1",true);
                            questManager.Quests[questManager.CurrentQuest].QuestGiver.GetComponent<Animator>().SetBool("Run",false);
                            questManager.Quests[questManager.CurrentQuest].QuestGiver.transform.GetChild(0).gameObject.SetActive(true);

                        }
                        else if (slot == 2 && Target.gameObject.name.Contains("WolfPack"))
                        {
                            QuestStat.questProgress[slot] += 1;
                            questManager.Quests[questManager.CurrentQuest].QuestGiver.GetComponent<Emerald_AI>().enabled = false;
                            questManager.Quests[questManager.CurrentQuest].QuestGiver.GetComponent<NavMeshAgent>().enabled = false;
                            questManager.Quests[questManager.CurrentQuest].QuestGiver.GetComponent<Animator>().SetBool("Idle 1",true);
                            questManager.Quests[questManager.CurrentQuest].QuestGiver.GetComponent<Animator>().SetBool("Run",false);
                        }
                        
                        
                        else if (slot == 3 && Target.gameObject.name.Contains("Book"))
                        {
                            QuestStat.questProgress[slot] += 1;
                        }
                        else if (slot == 4 && Target.gameObject.name.Contains("Bottle"))
                        {
                            QuestStat.questProgress[slot] += 1;
                        }
                        else if (slot == 5 && Target.gameObject.name.Contains("Spear"))
                        {
                            QuestStat.questProgress[slot] += 1;
                        }
                    }
                }
            }
            

            // Rewards come from the object's GainExp if it has one; its children are hidden and
            // the object disabled 6 seconds later, and this branch schedules no ResetObject.
            if (Target.GetComponent<GainExp>())
            {
                Target.GetComponent<GainExp>().GiveRewards();
            }

                        for (int i = 0; i < Target.transform.childCount; i++)
                        {
                            Target.transform.GetChild(i).gameObject.SetActive(false);
                        }
            questManager.GameBtns.SetActive(true);
            yield return new WaitForSeconds(1f);
            questManager.WinParticles.SetActive(false);
            yield return new WaitForSeconds(5f);
            Target.gameObject.SetActive(false);
            
        }
       
        // Reached after every branch so progress made above is checked at once.
        questManager.CheckIfQuestCompleted();
        yield return new WaitForSeconds(1f);
    }
    
    
    /// <summary>
    /// Reactivates an object 10 seconds after the call: id 1 restores it and its box collider, id 2
    /// also reactivates every child, and other ids do nothing after the wait.
    /// </summary>
    IEnumerator ResetObject(GameObject other,int id)
    {
        yield return new WaitForSeconds(10f);
        if (id == 1)
        {

            other.SetActive(true);
            other.GetComponent<BoxCollider>().enabled = true;
            print(other.name);
            yield break;

        }
        else if(id == 2)
        {
            other.SetActive(true);
            other.GetComponent<BoxCollider>().enabled = true;
            for (int i = 0; i < other.transform.childCount; i++)
            {
                            other.transform.GetChild(i).gameObject.SetActive(true);
            }
            yield break;
        }
        
    }

    /// <summary>
    /// Starts stick gathering on the stored Target; disabling its box collider keeps it from being
    /// used again until ResetObject restores it.
    /// </summary>
    public void PickSticks()
    {
        if (pickBtn.activeSelf)
        {
            pickBtn.SetActive(false);
        }
               
        mainModel.transform.LookAt(Target.gameObject.transform);
        Target.GetComponent<BoxCollider>().enabled = false;
        GetComponent<Animator>().SetBool("isEating",true);
                
        questManager.GameBtns.SetActive(false);
        Action = true;
        if (Target.GetComponentInChildren<UI_Enabler>())
        {
            Target.GetComponentInChildren<UI_Enabler>().Pointer.SetActive(false);
        }

        CanPick = false;
                
        StartCoroutine(PerformAction(3));
    }
}
