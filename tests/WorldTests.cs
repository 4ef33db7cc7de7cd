/*
 * Tests that play the game scene through tapped buttons, keys, axes and waits, then check what is
 * on screen, the saved funds and prefs, and quest progress. Each test starts at a chosen quest
 * through Game, and a test may call Game again to reload at a later quest.
 */
using SIS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : Play
{
    [Fact]
    public void BuyingTheNestWithCoinsSavesThemShowsTheNestCameraThenRewardsAndChecksTheQuest()
    {
        // Quest 6 is the nest quest, so buying the nest here should also move the quest to 7.
        Game(6);
        DBManager.SetFunds("coins", 300);
        Run("wait 0.02", "tap NestBtn");
        Assert.True(Shown("NestPnl") && !Shown("Canvas"));
        Run("tap BuyNest", "wait 0.1");
        // The purchase takes the full 300 coins, and the 100 checked after the nest camera closes
        // is the quest reward.
        Assert.Equal(0, DBManager.GetFunds("coins"));
        Assert.True(Shown("Nest2") && !Shown("Nest1") && Shown("NestCam") && !Shown("Main Camera"));
        Run("wait 5");
        Assert.True(Shown("Main Camera") && !Shown("NestCam"));
        Assert.Equal(100, DBManager.GetFunds("coins"));
        Assert.Equal(50, Quests.currentExp);
        Assert.Equal(7, Quests.CurrentQuest);
    }

    [Fact]
    public void TheNestUpgradesWithWoodOnlyWhenThereIsEnoughAndCoinsShortOpenTheVideo()
    {
        Game(3, "WoodCount=2,NestProgress=2");
        Run("tap NestBtn", "tap BuyWithWood", "tap BuyNest");
        // With only 2 wood the host refuses the tap and logs that line. BuyNest is then short of
        // coins, so it opens the video panel.
        Assert.Contains("BuyWithWood can't be tapped", printed);
        Assert.True(Shown("NestVideoPnl"));
        // The sticks pickup has to bring the wood up to the price before BuyWithWood works. The
        // upgrade then spends all of it, and the next level's price reads 6.
        Run("tap CloseNest", "go Sticks", "key P", "wait 2", "tap NestBtn", "tap BuyWithWood");
        Assert.Equal(1, NestStatus.ins.nestLevel);
        Assert.Equal(0, PlayerPrefs.GetInt("WoodCount"));
        Assert.Equal("0", Text("Woods"));
        Assert.Equal("6", Get<NestStatus>("Nest").BuyWithWoodAmount.text);
    }

    [Fact]
    public void NestHealthDrainsAndWarnsAndRepairNeedsCoinsThatAVideoGives()
    {
        Game(3);
        NestStatus nest = NestStatus.ins;
        Animator warning = Get<Animator>("NestBtn");
        Run("wait 1");
        Assert.True(nest.nestCurrentHealth < 100);
        // Setting the health low directly skips a long wait for the drain to trigger the warning.
        nest.nestCurrentHealth = 2;
        Run("wait 0.02");
        Assert.True(warning.enabled);
        Run("tap NestBtn", "tap Repair");
        Assert.True(Shown("NestVideoPnl"));
        Run("tap NestWatchVideo", "tap Repair", "wait 0.1");
        // Checked to one decimal place. The video gives 50 coins, the repair raises health from 2
        // to about 27, and the coins are still 50 afterwards.
        Assert.Equal(27, nest.nestCurrentHealth, 1);
        Assert.False(warning.enabled);
        Assert.Equal(50, DBManager.GetFunds("coins"));
        Assert.Equal(50, Quests.currentScore);
    }

    [Fact]
    public void AttackHurtsTaggedEnemiesAfterItsDelayAndWaitsOutItsCooldown()
    {
        Game(3);
        Emerald_AI boar = Get<Emerald_AI>("Boar"), ally = Get<Emerald_AI>("Ally");
        Run("go Boar", "key K", "wait 0.3");
        Assert.True(Get<Animator>("Player1").GetBool("Attack"));
        // The attack animation has started but the hit is delayed, so no damage is dealt yet.
        Assert.Equal(100, boar.health);
        Run("wait 0.4");
        Assert.InRange(boar.health, 51, 75);
        int after = boar.health;
        // A second attack within the cooldown must leave health unchanged.
        Run("key K", "wait 1");
        Assert.Equal(after, boar.health);
        // Ally is hit the same way but is not a tagged enemy, so its health stays at 100.
        Run("go Ally", "wait 0.5", "key K", "wait 1");
        Assert.Equal(100, ally.health);
        Get<PlayerAttack>("Player1").isStopToAttack = true;
        // With isStopToAttack set, the attack made while moving forward is not expected to land.
        // Only the final attack, made after stopping, has to lower the health.
        Run("go Boar", "wait 1", "axis Vertical 1", "key K", "wait 1", "axis Vertical 0", "key K", "wait 1");
        Assert.True(boar.health < after);
    }

    [Fact]
    public void SpecialAttacksUnlockSpendSavedChargesRefillAndAVideoGivesMore()
    {
        // Quest 36 is still before the unlock, and quest 37 is the first quest that shows
        // Special1.
        Game(36);
        Assert.False(Shown("Special1"));
        Game(37);
        Assert.True(Shown("Special1") && !Shown("Special2"));
        Assert.Equal("2", Text("Special1Count"));
        Run("tap Special1", "wait 1.3");
        // One of the two charges is spent and saved in Atk0, and the button stays disabled while
        // it recharges.
        Assert.Equal(1, PlayerPrefs.GetInt("Atk0"));
        Assert.True(Shown("Fireball(Clone)"));
        Assert.False(Get<Button>("Special1").interactable);
        Run("wait 0.5", "tap Special1", "wait 2");
        Game(59);
        Assert.True(Shown("Special2"));
        // The second use at quest 37 was saved, so after the reload at quest 59 no Special1
        // charges remain and a tap opens the video instead.
        Assert.Equal("0", Text("Special1Count"));
        Run("tap Special1");
        Assert.True(Shown("SpecialVideo"));
        Run("tap SpecialVideo", "wait 0.02");
        Assert.Equal("2", Text("Special1Count"));
        Assert.Equal("3", Text("Special2Count"));
        Run("wait 5");
        Assert.False(Shown("SpecialVideo"));
    }

    [Fact]
    public void ProjectilesHurtWhatTheyHitAndABulletBreaksTheCube()
    {
        Game(37);
        Run("go Boar", "tap Special1", "wait 1.1");
        // The fireball from quest 37 lands on Boar within about a second, so its health drops from
        // 100 into this range.
        Assert.InRange(Get<Emerald_AI>("Boar").health, 61, 80);
        Assert.True(Shown("HitSpark(Clone)") && !Shown("Fireball(Clone)"));
        Run("wait 1");
        Assert.False(Shown("Cube") || Shown("Bullet"));
    }

    [Fact]
    public void ACageShowsItsDamageAndBreakingItCompletesTheQuest()
    {
        Game(3);
        Run("go Cage46", "key K", "wait 0.8");
        // At quest 3 the cage takes no damage, and its bar stays full until the scene is loaded at
        // quest 46.
        Assert.Equal(1, Get<Image>("Cage46Health").fillAmount);
        Game(46);
        GameObject cage = GameObject.Find("Cage46");
        Run("go Cage46", "key K", "wait 0.8");
        Assert.InRange(Get<Image>("Cage46Health").fillAmount, 0.5f, 0.84f);
        // Capped at ten attacks, so a cage that never breaks fails the assertion below and the
        // test does not hang.
        for (int i = 0; i < 10 && Quests.CurrentQuest == 46; i++) Run("key K", "wait 1.8");
        Assert.Equal(47, Quests.CurrentQuest);
        Assert.False(cage.GetComponent<BoxCollider>().enabled);
        Assert.True(cage.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void TheInventoryShowsSlotsUsesItemsClosesAndAVideoGivesTheChosenItem()
    {
        Game(3);
        // More2 is tapped twice, and the slot shows a quantity of 6 for item2. None of the taps
        // change the coins.
        Run("tap Inventory", "tap More2", "wait 0.02", "tap More4", "wait 0.02", "tap More2", "wait 0.02");
        Assert.Equal("item2", Get<Image>("Item1").sprite.name);
        Assert.Equal("6", Text("Qty1"));
        Assert.Equal("item4", Get<Image>("Item2").sprite.name);
        Assert.Equal("0", Text("InvCoins"));
        // Five uses of item4 empty that slot, which then shows item0 with a quantity of 0.
        for (int i = 0; i < 5; i++) Run("tap Item2");
        Assert.Equal("item0", Get<Image>("Item2").sprite.name);
        Assert.Equal("0", Text("Qty2"));
        Run("tap CloseInventory");
        Assert.False(Shown("InventoryCanvas"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Picking up sticks puts item1 in the freed slot and adds 50 coins.
        Run("go Sticks", "key P", "wait 1.5", "tap Inventory");
        Assert.Equal("item1", Get<Image>("Item2").sprite.name);
        Assert.Equal("1", Text("Qty2"));
        Assert.Equal("50", Text("InvCoins"));
    }

    [Fact]
    public void TheScopeZoomsWithTheSliderAndTurnsWithinItsLimits()
    {
        Game(3);
        Run("slide Zoom 0.3", "wait 0.02");
        // Slider value 0.3 gives a field of view of 30, checked to three decimal places.
        Assert.Equal(30, Get<Camera>("ScopeCam").fieldOfView, 3);
        Run("axis Mouse Y -1", "wait 2");
        Assert.InRange(GameObject.Find("ScopeCam").transform.eulerAngles.x, 70, 72);
        Run("axis Mouse Y 0", "wait 0.1");
        // The pitch is clamped between 70 and 72 and must stay there after the input stops.
        Assert.InRange(GameObject.Find("ScopeCam").transform.eulerAngles.x, 70, 72);
        Run("axis Mouse X 1", "wait 0.5");
        Assert.InRange(GameObject.Find("ScopeCam").transform.eulerAngles.y, 40, 60);
    }

    [Fact]
    public void AQuestsCutScenePlaysOnceTypesItsMessageThenTheNextLevel()
    {
        Game(0);
        Run("go Bush", "key E", "wait 9.6");
        Assert.Equal(1, Quests.CurrentQuest);
        // After completing quest 0 the cut scene replaces the game buttons, and the camera orbits
        // the scene.
        Assert.True(Shown("Message") && Shown("CutSceneActor") && !Shown("GameBtns"));
        Assert.True(Get<RotateCameraAround>("Main Camera").enabled);
        Assert.StartsWith("Quest 0", Text("Instruction"));
        Run("wait 4");
        Assert.False(Shown("CutSceneActor") || Shown("Message"));
        Assert.True(Shown("HomeLake") && Shown("Level1") && Shown("GameBtns"));
        // The CutScene pref is saved once the scene ends, so replaying quest 0 below goes straight
        // to Level1 with no message.
        Assert.Equal(1, PlayerPrefs.GetInt("CutScene"));
        Game(0);
        Run("go Bush", "key E", "wait 9.6");
        Assert.True(Shown("Level1") && !Shown("Message"));
    }

    [Fact]
    public void AfterTheLastQuestTheEndPlaysAndNoQuestIsCheckedAgain()
    {
        Game(60);
        Player.CheckPoint = 1;
        // The second call must not advance past the last quest, so CurrentQuest is still 60 after
        // the end scene.
        Quests.CheckIfQuestCompleted();
        Quests.CheckIfQuestCompleted();
        Run("wait 2");
        Assert.True(Shown("EndScene") && !Shown("Main Camera"));
        Run("wait 20");
        Assert.True(Shown("QuestEndPanel"));
        Assert.Equal("Thank you for playing.", Get<TMPro.TextMeshProUGUI>("Message").text);
        Assert.Equal(60, Quests.CurrentQuest);
    }

    [Fact]
    public void EachRequirementHoldsTheQuestUntilItIsMet()
    {
        // Each pair is a quest and an action that meets its requirement. The quest must not
        // advance before the action runs and must advance by one after it.
        foreach ((int quest, System.Action meet) in new (int, System.Action)[]
        {
            (0, () => Player.EatCount = 1), (1, () => Player.CheckPoint = 1), (4, () => Player.FindCount = 2),
            (6, () => NestStatus.ins.nestLevel = 1), (8, () => GameObject.Find("Wolf2").SetActive(false)),
        })
        {
            Game(quest);
            // Quest 8 hides Wolf3 and counts the remaining wolves. Wolf1 is removed first, so
            // removing Wolf2 in meet clears the last wolf.
            if (quest == 8)
            {
                Assert.False(Shown("Wolf3"));
                GameObject.Find("Wolf1").SetActive(false);
            }
            Quests.CheckIfQuestCompleted();
            Run("wait 0.02");
            Assert.Equal(quest, Quests.CurrentQuest);
            meet();
            // At quest 8 the check is not called after meet, because removing the last wolf must
            // complete the quest by itself.
            if (quest != 8) Quests.CheckIfQuestCompleted();
            Run("wait 0.02");
            Assert.Equal(quest + 1, Quests.CurrentQuest);
        }
    }
}
