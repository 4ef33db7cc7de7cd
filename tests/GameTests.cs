/*
 * Checks the gameplay loop: eating, drinking, swimming, checkpoints, finding and picking,
 * gathering, quest completion, levelling up, the survival bars and the status shop with its video
 * reward. A test starts a quest with Game and may preset state on the static holders
 * (PlayerStatus.ins, Quests, DBManager funds) before running steps. It then checks both the live
 * state and what was written to PlayerPrefs. Several checks accept a range instead of an exact
 * number, and those bounds are the rule being tested.
 */
using SIS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
    [Fact]
    public void EatingShowsTheBarShrinksTheFoodAndFeedsTheAnimalUpToItsLimit()
    {
        Game(3);
        // The eat bar starts at 22 and must end within 29.5 to 30, so feeding stops at that limit
        // instead of adding a full portion.
        PlayerStatus.ins.CurrentEatStatus = 22;
        GameObject bush = GameObject.Find("Bush");
        Run("go Bush", "key E", "wait 1");
        // While eating, the action bar and the eat camera show and the game buttons are hidden.
        Assert.True(Shown("ActionBar") && Shown("EatCam1") && !Shown("GameBtns"));
        Assert.True(bush.transform.localScale.x < 1);
        Run("wait 9");
        Assert.Equal(1, Player.EatCount);
        Assert.InRange(PlayerStatus.ins.CurrentEatStatus, 29.5f, 30);
        Assert.Equal(10, Quests.currentExp);
        // The score is only held to the range 25 to 49, not to one value.
        Assert.InRange(Quests.currentScore, 25, 49);
        Assert.False(bush.activeSelf);
        // The eaten bush is gone at 10 s and must be back at full scale by 21 s.
        Run("wait 11");
        Assert.True(bush.activeSelf);
        Assert.Equal(1, bush.transform.localScale.x);
    }

    [Fact]
    public void DrinkingQuenchesThirstAndRewards()
    {
        Game(3);
        PlayerStatus.ins.CurrentDrinkStatus = 15;
        Run("go Drink", "key D", "wait 10.5");
        // Starting from 15, the drink bar must reach 24 to 25 within 10.5 s, and the drink also
        // pays 5 exp and 25 coins.
        Assert.InRange(PlayerStatus.ins.CurrentDrinkStatus, 24, 25);
        Assert.Equal(5, Quests.currentExp);
        Assert.Equal(25, DBManager.GetFunds("coins"));
        Assert.False(Shown("ActionBar"));
    }

    [Fact]
    public void SwimmingLastsWhileInTheWater()
    {
        Game(3);
        Run("go Water");
        Assert.True(Get<Animator>("Player1").GetBool("Swiming"));
        Assert.True(Shown("Splash1"));
        Run("go Bush");
        Assert.False(Get<Animator>("Player1").GetBool("Swiming"));
        Assert.False(Shown("Splash1"));
    }

    [Fact]
    public void ACheckpointCountsOnceAndRewards()
    {
        Game(1);
        BoxCollider point = Get<BoxCollider>("CheckPoint1");
        Run("go CheckPoint1");
        // The checkpoint counts once because its box is turned off after the first touch.
        Assert.Equal(1, Player.CheckPoint);
        Assert.False(point.enabled);
        Assert.InRange(Quests.currentExp, 15, 29);
        Assert.Equal(Quests.currentExp, PlayerPrefs.GetInt("LevelExp"));
        // The experience bar must read currentExp / 75 to three decimals. For example, 15 exp
        // gives 0.2 and 29 exp gives about 0.387.
        Assert.Equal(Quests.currentExp / 75f, Get<Image>("Experience").fillAmount, 3);
        Assert.InRange(Quests.currentScore, 30, 59);
        Assert.True(Shown("FindParticles"));
        Run("wait 1.1");
        Assert.False(Shown("FindParticles"));
    }

    [Fact]
    public void CheckpointsOfSomeQuestsHaveTheirOwnEffects()
    {
        // Each Assert.Equal below compares with "quest == n", so every effect is checked to appear
        // in its own quest and to stay off in all the others.
        foreach (int quest in new[] { 2, 3, 7, 10, 12, 14, 31 })
        {
            Game(quest);
            GameObject point = GameObject.Find("CheckPoint" + quest);
            Run("go CheckPoint" + quest);
            if (quest == 2)
            {
                // In quest 2 the rock must start to fall and the marker must hide at once, while
                // the checkpoint itself must stay active until 2 s later.
                Assert.True(!Get<Rigidbody>("Rock2").isKinematic && !Shown("Marker2") && point.activeSelf);
                Run("wait 2");
                Assert.False(point.activeSelf);
            }
            if (quest == 3 || quest == 14)
                Assert.Equal(GameObject.Find(quest == 3 ? "Mate" : "Ally").transform.position, Quests.HeartParticles.transform.position);
            Assert.Equal(quest == 3 || quest == 14, Shown("HeartParticles"));
            Assert.Equal(quest == 7, Get<Emerald_AI>("Ally").enabled && Get<UnityEngine.AI.NavMeshAgent>("Ally").enabled);
            Assert.Equal(quest == 10, Shown("EatCam1") && !Shown("GameBtns"));
            Assert.Equal(quest == 12, Shown("WinParticles") && GameObject.Find("Guard12").GetComponent<Emerald_AI>().enabled);
            // In quest 31 the checkpoint must stay active with its box on, and its tag must change
            // to Untagged.
            if (quest == 31) Assert.True(point.activeSelf && point.GetComponent<BoxCollider>().enabled && point.tag == "Untagged");
        }
    }

    [Fact]
    public void FindingAndPickingAdvanceTheSlotThatTheNameFits()
    {
        Game(4);
        Run("go Book", "wait 1.5");
        // Finding the book in quest 4 must raise only index 3 of the six progress slots. The
        // book's pointer hides, and 7.5 s after the find the book itself must be hidden.
        Assert.Equal(new[] { 0, 0, 0, 1, 0, 0 }, Get<QuestStatC>("Player1").questProgress);
        Assert.Equal(1, Player.FindCount);
        Assert.False(Shown("BookPointer"));
        Run("wait 6");
        Assert.False(Shown("Book"));
        Game(5);
        // Picking the kid in quest 5 must raise slot 1, show GiverKid and switch off the quest
        // giver's AI.
        Run("go SheepKid", "key P", "wait 1.5");
        Assert.Equal(1, Get<QuestStatC>("Player1").questProgress[1]);
        Assert.True(Shown("GiverKid"));
        Assert.False(Get<Emerald_AI>("QuestGiver").enabled);
    }

    [Fact]
    public void GatheringSticksBringsWoodNestProgressAndAnItemThenTheyGrowBack()
    {
        Game(3);
        Run("go Sticks", "key P", "wait 2");
        Assert.Equal(1, Player.WoodCount);
        Assert.Equal(1, PlayerPrefs.GetInt("WoodCount"));
        Assert.Equal("1", Text("Woods"));
        Assert.Equal(1, NestStatus.ins.nestCurrentProgress);
        // One gather must also put one item in the first inventory slot, and the sticks then stay
        // hidden until they grow back by 21 s.
        Assert.Equal(new[] { 1, 0, 0, 0, 0 }, Get<InventoryC>("Player1").itemQuantity);
        Assert.False(Shown("SticksBranches"));
        Run("wait 21");
        Assert.True(Shown("SticksBranches"));
        // A second gather followed by eating for 22 s must still leave the sticks shown with their
        // box enabled.
        Run("go Sticks", "key P", "wait 1", "go Bush", "key E", "wait 22");
        Assert.True(Shown("SticksBranches") && Get<BoxCollider>("Sticks").enabled);
    }

    [Fact]
    public void ATreeAsksForAVideoFirstAndOnlyTheFirstAnimalGathers()
    {
        Game(3);
        Run("go Tree", "key P");
        Assert.Equal("Watch Video to Convert Trees into Pickable Sticks.", Text("WatchVideoText"));
        // NoVideo closes the request and P opens it again. Only WatchVideo grants the wood, and
        // after that CanPick is off.
        Run("tap NoVideo", "key P", "tap WatchVideo", "wait 2");
        Assert.False(Shown("WatchVideoPnl"));
        Assert.Equal(1, Player.WoodCount);
        Assert.False(Player.CanPick);
        // With the index preset to 1, the animal is Player2. Its gather must not add wood, so the
        // count stays at 1.
        Game(3, "Player=1");
        Run("go Sticks", "key P", "wait 2");
        Assert.Equal("Player2", Player.name);
        Assert.Equal(1, Player.WoodCount);
    }

    [Fact]
    public void CompletingAQuestShowsTheNextLevelAndInstruction()
    {
        Game(59);
        // Finishing quest 59 must move to quest 60, save it, switch the level panels, set the new
        // instruction and show Special2.
        Run("go CheckPoint59", "wait 1.1");
        Assert.Equal(60, Quests.CurrentQuest);
        Assert.Equal(60, PlayerPrefs.GetInt("currentQuest"));
        Assert.True(Shown("Level60"));
        Assert.False(Shown("Level59"));
        Assert.Equal("Quest 60: break the cage.", Text("Instruction"));
        Assert.True(Shown("Special2"));
    }

    [Fact]
    public void ReachingMaxExpLevelsUpAndRefillsTheBars()
    {
        Game(1);
        // Adding at least 15 from the checkpoint to 70 passes the limit of 75. Exp must then drop
        // to 0, without carrying the 10 or more over the limit, and the limit rises to 100.
        Quests.currentExp = 70;
        PlayerStatus.ins.CurrentEatStatus = 5;
        Run("go CheckPoint1");
        Assert.Equal(0, Quests.currentExp);
        Assert.Equal(100, Quests.MaxExp);
        // The level-up must also raise health, MP and the eat limit, refill the eat bar to 40 and
        // save 40 for the drink stat.
        Assert.Equal(65, Get<PlayerHealth>("Player1").currentHealth);
        Assert.Equal(55, Quests.MaxMP);
        Assert.Equal(40, PlayerStatus.ins.EatStatus);
        Assert.InRange(PlayerStatus.ins.CurrentEatStatus, 39.9f, 40);
        Assert.Equal(40, PlayerPrefs.GetInt("DrinkStat"));
    }

    [Fact]
    public void SurvivalBarsFallAndAnEmptyOneFailsTheQuest()
    {
        Game(3);
        float eat = PlayerStatus.ins.CurrentEatStatus, drink = PlayerStatus.ins.CurrentDrinkStatus;
        Run("wait 1");
        Assert.True(PlayerStatus.ins.CurrentEatStatus < eat && PlayerStatus.ins.CurrentDrinkStatus < drink);
        // A drink bar pushed below zero must bring up the failure panel within 2 s and hide the
        // game buttons.
        PlayerStatus.ins.CurrentDrinkStatus = -1;
        Run("wait 2");
        Assert.True(Shown("FailurePanel"));
        Assert.False(Shown("GameBtns"));
    }

    [Fact]
    public void TheStatusShopSellsOnItsLadderAndAVideoPaysForIt()
    {
        Game(3);
        Run("tap Status");
        Assert.True(Shown("StatusPnl") && !Shown("Canvas"));
        // With no coins, buying HP opens the video panel instead, and the video must pay 100
        // coins.
        Run("tap BuyHP");
        Assert.True(Shown("StatusVideoPnl"));
        Run("tap StatusWatchVideo", "wait 0.04");
        Assert.Equal(100, DBManager.GetFunds("coins"));
        Assert.False(Shown("StatusVideoPnl"));
        Run("tap BuyHP");
        // The one HP purchase spends those 100 coins, puts the next HP price up to 200 and raises
        // health to 52.
        Assert.Equal(0, DBManager.GetFunds("coins"));
        Assert.Equal("200", Text("HPPrice"));
        Assert.Equal(52, Get<PlayerHealth>("Player1").currentHealth);
        DBManager.SetFunds("coins", 10000);
        // The game runs briefly after the funds change and before any purchase.
        Run("wait 0.02");
        // Six MP taps must cost 3100 in total, leave the price at 2500 and fill the MP bar, and
        // the video panel must then be showing again.
        for (int i = 0; i < 6; i++) Run("tap BuyMP");
        Assert.Equal("2500", Text("MPPrice"));
        Assert.Equal(1, Get<Image>("MPBar").fillAmount);
        Assert.Equal(10000 - 3100, DBManager.GetFunds("coins"));
        Assert.True(Shown("StatusVideoPnl"));
        Run("tap CloseStatus");
        Assert.True(Shown("GameBtns") && !Shown("StatusPnl"));
    }

    [Fact]
    public void AVideoRewardGoesOnlyToWhatAskedForIt()
    {
        Game(37);
        Run("tap Status", "tap BuyHP", "tap StatusWatchVideo", "wait 0.04", "tap CloseStatus");
        // A default of -1 tells an unset key apart from a saved 0, so this asserts that the status
        // video wrote no Atk0.
        Assert.False(PlayerPrefs.GetInt("Atk0", -1) != -1);
        Run("tap Inventory", "tap More3", "wait 0.04", "tap CloseInventory");
        // The 100 coins come only from the status video. The inventory video must give item 3 in
        // the first slot instead of coins and leave CanPick off.
        Assert.Equal(100, DBManager.GetFunds("coins"));
        Assert.Equal(new[] { 3, 0, 0, 0, 0 }, Get<InventoryC>("Player1").itemSlot);
        Assert.False(Player.CanPick);
    }
}
