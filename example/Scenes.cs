/*
 * Builds the menu scene and the game scene in code. Make creates, parents, places and activates
 * each object, and small helpers add recurring parts: cameras, box colliders, labels, bars,
 * buttons wired to a handler, and enemies with a target icon. Menu wires the menu panels, the shop
 * and the offer to MainMenu, gameStartPoint and MyOfferScript. Game builds, in order, the HUD, the
 * status shop, templates under an inactive parent, the world, three animals sharing one HUD, the
 * nest, the inventory, the cut-scenes and 61 quests. HUD buttons shared by the animals find the
 * chosen one through Active at tap time, so they follow QuestManager.currentPlayer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MalbersAnimations;
using SIS;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes as their scene files would: every object the scripts name, wired as the
/// Inspector would wire it. Art is left blank: sprites and clips are named placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>The menu scene, "MainMenu".</summary>
    public static void Menu()
    {
        // The menu camera is untagged, unlike the game scene's camera, which is tagged MainCamera.
        WithCamera(Make("Main Camera"));
        MainMenu menu = Make("MenuManager").AddComponent<MainMenu>();
        menu.gameObject.AddComponent<AudioSource>();
        gameStartPoint start = Make("StartPoint").AddComponent<gameStartPoint>();
        // The three product ids match offer.productId, which is set further down in the same
        // order.
        Make("IAP").AddComponent<IAPManager>().products = new[]
        {
            new IAPObject { id = "no_ads", description = "Remove all ads", realPrice = "$1.99", icon = Blank("no_ads") },
            new IAPObject { id = "coins_5000", description = "5000 coins", realPrice = "$2.99", icon = Blank("coins") },
            new IAPObject { id = "player_all", description = "Unlock every animal", realPrice = "$4.99", icon = Blank("animals") },
        };

        // The canvas name contains Canvas, so the show command prints this tree.
        Transform canvas = Make("MenuCanvas").transform;
        // Every menu panel is a child of Menu, while the shop, InApp, is its sibling under the
        // canvas.
        start.MainMenu = Make("Menu", canvas);
        Transform main = start.MainMenu.transform;
        menu.MainPanel = Make("MainPanel", main);
        Transform panel = menu.MainPanel.transform;
        Btn("Play", panel, menu.play);
        // volumeBtn is kept alongside volImg, whose index 0 is sound_off and index 1 is sound_on.
        menu.volumeBtn = Btn("Sound", panel, menu.triggerAudio);
        Btn("RateUs", panel, menu.rateUrl);
        Btn("MoreGames", panel, menu.moregames);
        Btn("ChangeName", panel, menu.ChangeName);
        Btn("Demo", panel, menu.playDemo);
        menu.volImg = new[] { Blank("sound_off"), Blank("sound_on") };

        // The popups start inactive, and show skips inactive objects, so they only appear once a
        // handler activates them.
        menu.Rate = Make("RatePnl", main, active: false);
        Btn("RateNow", menu.Rate.transform, menu.RateNow);
        Btn("RateLater", menu.Rate.transform, menu.Ratelater);
        menu.Exit = Make("ExitPnl", main, active: false);
        Btn("ExitYes", menu.Exit.transform, menu.Exityes);
        Btn("ExitNo", menu.Exit.transform, menu.ExitNo);

        menu.ChoosePlayerPnl = Make("ChoosePlayerPnl", main, active: false);
        Btn("Animal1", menu.ChoosePlayerPnl.transform, menu.ChoosePlayer1);
        // Only the second and third animal buttons are kept in fields. playerImage below has one
        // sprite per animal, in the same order.
        menu.Player2Btn = Btn("Animal2", menu.ChoosePlayerPnl.transform, menu.ChoosePlayer2);
        menu.Player3Btn = Btn("Animal3", menu.ChoosePlayerPnl.transform, menu.ChoosePlayer3);
        menu.playerImage = new[] { Blank("animal1"), Blank("animal2"), Blank("animal3") };

        menu.chooseGame = Make("ChooseGamePnl", main, active: false);
        menu.getBonusPnl = Make("BonusPnl", main, active: false);
        Transform choose = menu.chooseGame.transform;
        // A null handler adds no listener, so tapping SelectedAnimal only runs frames.
        menu.SelectGameBtn = Btn("SelectedAnimal", choose, null);
        Btn("PlayGame", choose, menu.PlayGame);
        Btn("FreeMode", choose, menu.PlayFreeMode);
        // Bonus has no handler on MainMenu; its lambda just activates the bonus panel.
        Btn("Bonus", choose, () => menu.getBonusPnl.SetActive(true));
        Btn("BonusYes", menu.getBonusPnl.transform, menu.YesToBonus);
        Btn("BonusNo", menu.getBonusPnl.transform, menu.NoToBonus);
        Btn("BonusClose", menu.getBonusPnl.transform, menu.ExitPnl);

        menu.NamePnl = Make("NamePnl", main, active: false);
        // PlayerName is a Text that the type command can fill before SaveName is tapped.
        menu.PlayerName = Label("PlayerName", menu.NamePnl.transform);
        Btn("SaveName", menu.NamePnl.transform, menu.SaveName);
        menu.msg = Label("Msg", main);

        start.InApp = Make("InApp", canvas, active: false);
        Transform shop = start.InApp.transform;
        // The offer script sits on InApp itself, and its fields point into the inactive OfferPnl.
        MyOfferScript offer = start.InApp.AddComponent<MyOfferScript>();
        offer.productId = new[] { "no_ads", "coins_5000", "player_all" };
        offer.OfferPanel = Make("OfferPnl", shop, active: false);
        offer.DescriptionField = Label("OfferText", offer.OfferPanel.transform);
        offer.PriceField = Label("OfferPrice", offer.OfferPanel.transform);
        offer.IconField = Make("OfferIcon", offer.OfferPanel.transform).AddComponent<Image>();
        menu.PlayerNameInApp = Label("PlayerNameInApp", shop);
        Btn("Offer", shop, offer.updateOffer);
        // The coroutine is started by name, so the string must match a coroutine method on
        // MainMenu.
        Btn("StartGame", shop, () => menu.StartCoroutine("playTheGame"));
        Btn("Back", shop, start.gotoMainMenu);
    }

    /// <summary>The game scene, loaded as "Loading".</summary>
    public static void Game()
    {
        // QuestManager is made first, so it hides the animals not chosen before they wake.
        QuestManager quests = Make("QuestManager").AddComponent<QuestManager>();
        // The main camera sits 10 units back and is shared with GamePlay, NestStatus and the
        // cut-scenes.
        GameObject cam = WithCamera(Make("Main Camera", z: -10, tag: "MainCamera"));
        cam.AddComponent<ARPGcameraC>();
        // The orbit script is added disabled, so it does nothing until something enables it.
        cam.AddComponent<RotateCameraAround>().enabled = false;
        Transform prefabs = Make("Prefabs", active: false).transform;
        // Box makes a 1-unit solid collider, and the next line widens it into a 1000 by 1000
        // floor.
        var ground = Box(Make("Ground", y: -1), 1, false);
        ground.size = new Vector3(1000, 1, 1000);

        // The HUD.
        GameObject hudCanvas = Make("Canvas");
        Transform hud = hudCanvas.transform;
        // GameBtns collects the HUD buttons: Status, the two specials, SpecialVideo, NestBtn and
        // Inventory.
        quests.GameBtns = Make("GameBtns", hud);
        Transform btns = quests.GameBtns.transform;
        quests.mapPnl = Make("Map", hud).AddComponent<Image>();
        quests.InstructionText = Label("Instruction", hud);
        quests.WoodsCountText = Label("Woods", hud);
        Image stamina = Bar("Stamina", hud), hunger = Bar("Hunger", hud), thirst = Bar("Thirst", hud), experience = Bar("Experience", hud);
        Text expText = Label("ExpText", hud);
        Image actionBar = Bar("ActionBar", hud);
        // Eat starts visible, while DrinkBtn and PickBtn start hidden. All three are given to
        // every animal's GamePlay.
        Text eat = Label("Eat", hud, "Eat (E)"), drink = Label("DrinkBtn", hud, "Drink (D)", false), pick = Label("PickBtn", hud, "Pick (P)", false);
        quests.WatchvideoPnl = Make("WatchVideoPnl", hud, active: false);
        Label("WatchVideoText", quests.WatchvideoPnl.transform);
        Btn("WatchVideo", quests.WatchvideoPnl.transform, quests.WatchVideo);
        Btn("NoVideo", quests.WatchvideoPnl.transform, () => quests.WatchvideoPnl.SetActive(false));
        // These panels are inactive Text objects, and only their GameObjects are stored.
        quests.FailurePanel = Label("FailurePanel", hud, "Quest failed", false).gameObject;
        quests.RevivePanel = Label("RevivePanel", hud, "Revive?", false).gameObject;
        quests.QuestEndPanel = Label("QuestEndPanel", hud, "The end", false).gameObject;
        // The message is a TextMeshPro label, which show reads through its fallback branch once it
        // is active.
        TextMeshProUGUI message = Make("Message", hud, active: false).AddComponent<TextMeshProUGUI>();
        // Zoom is handed to the scope controller, and the slide command can set it.
        Slider zoom = Make("Zoom", hud).AddComponent<Slider>();

        // The status shop and the nest panel, on the in-app canvas.
        GameObject inAppCanvas = Make("InAppCanvas", active: false);
        GameObject statusPnl = Make("StatusPnl", inAppCanvas.transform, active: false);
        Transform status = statusPnl.transform;
        // One loop makes a price label, a bar and a buy button for each stat, keyed by the stat
        // name for the animals' wiring below.
        var prices = new Dictionary<string, Text>();
        var shopBars = new Dictionary<string, Image>();
        foreach (string stat in new[] { "HP", "MP", "Eat", "Drink" })
        {
            prices[stat] = Label(stat + "Price", status);
            shopBars[stat] = Bar(stat + "Bar", status);
            // The foreach variable is fresh on each pass, so each Buy button passes its own stat.
            // The animal is resolved only when the button is tapped.
            Btn("Buy" + stat, status, () => Active<PlayerStatus>().addStatus(stat));
        }
        Text score = Label("Score", status);
        Btn("CloseStatus", status, () => Active<PlayerStatus>().closePlayerStatusPnl());
        GameObject statusVideo = Make("StatusVideoPnl", status, active: false);
        Btn("StatusWatchVideo", statusVideo.transform, () => Active<PlayerStatus>().WatchVideo());

        Btn("Status", btns, () => Active<PlayerStatus>().openPlayerStatusPnl());
        // Indexes 0 and 1 go to BeginSpecialAttack, and the same buttons become AttackBtn of the
        // matching MagicAttack.
        var specials = new[] { Btn("Special1", btns, () => Active<PlayerSpecialAttack>().BeginSpecialAttack(0)),
            Btn("Special2", btns, () => Active<PlayerSpecialAttack>().BeginSpecialAttack(1)) };
        // Each count label is a child of its button, named Special1Count and Special2Count.
        Text[] specialCounts = specials.Select(b => Label(b.name + "Count", b.transform)).ToArray();
        GameObject specialVideo = Btn("SpecialVideo", btns, () => Active<PlayerSpecialAttack>().watchVideo()).gameObject;

        // Prefabs, kept under an inactive parent: clones of them are live.
        GameObject claw = Make("Claw", prefabs);
        // The claw is a 2-unit trigger that damages what it touches and is destroyed 0.3 seconds
        // after a clone appears.
        Box(claw, 2);
        claw.AddComponent<ApplyDamage>();
        claw.AddComponent<DestroyObjectC>().duration = 0.3f;
        GameObject spark = Make("HitSpark", prefabs);
        GameObject flames = Make("Flames", prefabs);
        // The flames' two private fields are set by reflection through Set, as the Inspector would
        // set them.
        Set(flames.AddComponent<DestroyGameObject>(), "m_DetachChildren", true);
        Set(flames.GetComponent<DestroyGameObject>(), "m_TimeOut", 10f);
        Make("Ash", flames.transform);
        GameObject fireball = Make("Fireball", prefabs);
        Box(fireball, 2);
        // Fireball and shockwave share the spark as hit effect; only the fireball also carries the
        // flames for burning.
        fireball.AddComponent<BulletShotC>().hitEffect = spark;
        fireball.AddComponent<burnObjects>().firePrefab = flames;
        GameObject shockwave = Make("Shockwave", prefabs);
        Box(shockwave, 3);
        shockwave.AddComponent<BulletShotC>().hitEffect = spark;
        GameObject ragdoll = Make("WolfRagdoll", prefabs);

        // The world.
        quests.FindParticles = Make("FindParticles", active: false);
        quests.HeartParticles = Make("HeartParticles", active: false);
        quests.WinParticles = Make("WinParticles", active: false);
        // Mate, Ally and QuestGiver stand in a row at x 50, at z -10, 10 and 20.
        quests.Mate = Make("Mate", x: 50, z: -10);
        GameObject ally = Make("Ally", x: 50, z: 10);
        // The ally's agent and AI are added disabled. Every animal's GamePlay gets it as its only
        // ally.
        ally.AddComponent<NavMeshAgent>().enabled = false;
        ally.AddComponent<Emerald_AI>().enabled = false;
        GameObject giver = Make("QuestGiver", x: 50, z: 20);
        giver.AddComponent<Emerald_AI>();
        giver.AddComponent<NavMeshAgent>();
        giver.AddComponent<Animator>();
        Make("GiverKid", giver.transform, active: false);
        GameObject questData = Make("QuestDatabase");
        // Six quest records are made, the same length as each animal's questProgress array.
        questData.AddComponent<QuestDataC>().questData = Enumerable.Range(0, 6).Select(i => new QuestDataC.QuestData()).ToArray();
        GameObject items = Make("ItemDatabase");
        // Six usable items are made, each with a sprite named item0 to item5; the trees below add
        // itemID 1.
        items.AddComponent<ItemDataC>().usableItem = Enumerable.Range(0, 6).Select(i => new ItemDataC.Usable { iconSprite = Blank("item" + i) }).ToArray();

        foreach (string name in new[] { "Bush", "Hay" })
        {
            // Bush stands at (10,0,0) and Hay at (10,0,5). Both are tagged Food and get a trigger
            // and a pointer through Pointed.
            GameObject food = Pointed(Make(name, x: 10, z: name == "Bush" ? 0 : 5, tag: "Food"));
            food.AddComponent<Animation>();
            food.AddComponent<FoodScript>();
        }
        // Water is a 4-unit trigger, and Drink is a 1-unit trigger 5 units beside it.
        Box(Make("Water", x: 20, tag: "Water"), 4);
        Box(Make("Drink", x: 20, z: 5, tag: "Drink"));
        foreach (string name in new[] { "Tree", "Sticks" })
        {
            // Tree gives 3 of item 1 and Sticks gives 1, each with a branches child and
            // experience.
            GameObject useable = Pointed(Make(name, x: 30, z: name == "Tree" ? 0 : 5, tag: "Useable"));
            Make(name + "Branches", useable.transform);
            AddItemC item = useable.AddComponent<AddItemC>();
            item.itemID = 1;
            item.quantity = name == "Tree" ? 3 : 1;
            useable.AddComponent<GainExp>();
        }
        GameObject boar = Enemy("Boar", null, 60);
        GameObject den = Make("WolfDen", x: 60, z: 10);
        ActiveEnemyAfterTime spawner = den.AddComponent<ActiveEnemyAfterTime>();
        spawner.Activetime = 5;
        // The pups start inactive under the den, at local x 1 and -1. The spawner has Activetime
        // 5.
        spawner.Enemy = new[] { Enemy("Pup1", den.transform, 1, false), Enemy("Pup2", den.transform, -1, false) };
        GameObject rain = Make("Rain");
        rain.AddComponent<AutoOnOffObj>();
        Make("RainDrops", rain.transform, active: false);
        Box(Make("Haystack", x: 70, tag: "CanBurn"));
        GameObject bone = Make("Bone", x: 70, y: 3, z: 10);
        // The bone is dropped from height 3 with a downward start velocity. Its tap button calls
        // Picked(true) on the bone's own check component.
        bone.AddComponent<Rigidbody>().velocity = Vector3.down;
        EnemyPickedCheck dropped = bone.AddComponent<EnemyPickedCheck>();
        dropped.Dropped = true;
        dropped.UI_ColliderObject = Btn("BoneTap", bone.transform, () => dropped.Picked(true)).gameObject;
        GameObject lizard = Make("Lizard", x: 80, y: 0.5f);
        // The lizard starts tilted, 30 and 20 degrees, with a terrain smoothing of 5.
        lizard.transform.rotation = Quaternion.Euler(30, 0, 20);
        lizard.AddComponent<NewTerrainLogicScript>().smooth = 5;
        GameObject rex = Make("Rex", x: 80, z: 10);
        rex.AddComponent<Animator>();
        rex.AddComponent<playAnimation>();
        // The dead wolf gets the inactive WolfRagdoll template.
        Make("DeadWolf", x: 80, z: -10).AddComponent<AddDeathBodyOnDeath>().Ragdoll = ragdoll;
        Box(Make("Bullet", x: 90, z: -10)).gameObject.AddComponent<Bullet>();
        Box(Make("Cube", x: 90), 1, false);
        // The scope camera is added disabled and gets the HUD zoom slider and its lower rotation
        // limits.
        GameObject scope = Make("ScopeCam", y: 5);
        CameraScopeController scopeControl = scope.AddComponent<CameraScopeController>();
        scopeControl.cam = scope.AddComponent<Camera>();
        scopeControl.cam.enabled = false;
        scopeControl.slider = zoom;
        scopeControl.yMinLimit = -70;
        scopeControl.xMinLimit = -180;

        // The animals.
        quests.Player = new GameObject[3];
        // All three animals start at the origin, tagged Player. Their own child objects carry a
        // 1-to-3 suffix, while the HUD objects are shared.
        for (int n = 0; n < 3; n++)
        {
            GameObject player = quests.Player[n] = Make("Player" + (n + 1), tag: "Player");
            Transform body = player.transform;
            GamePlay play = player.AddComponent<GamePlay>();
            play.Ally = new[] { ally };
            play.mainCam = cam;
            // EatCam starts inactive, and EatCamPos marks the same local point, (0,2,2).
            play.EatCam = WithCamera(Make("EatCam" + (n + 1), body, y: 2, z: 2, active: false));
            play.eatCamInitialPos = Make("EatCamPos" + (n + 1), body, y: 2, z: 2).transform;
            play.eatMouthPos = Make("Mouth" + (n + 1), body, y: 1, z: 0.5f).transform;
            play.waterEffect = Make("Splash" + (n + 1), body, active: false);
            play.EatItems = new[] { Make("BushBite" + (n + 1), body, active: false), Make("HayBite" + (n + 1), body, active: false) };
            play.eat = eat.gameObject;
            play.drinkBtn = drink.gameObject;
            play.pickBtn = pick.gameObject;
            play.ActionBar = actionBar;
            QuestStatC questStat = player.AddComponent<QuestStatC>();
            // The quest slots hold 1 to 5, and progress starts as six zeros.
            questStat.questSlot = new[] { 1, 2, 3, 4, 5 };
            questStat.questProgress = new int[6];
            questStat.questDataBase = questData;

            // Every animal writes to the same HUD bars and status shop. The MP entries go to
            // PriceForMP and StaminaBarOnStatus.
            PlayerStatus stats = player.AddComponent<PlayerStatus>();
            stats.StaminaBar = stamina;
            stats.EatStatusBar = hunger;
            stats.DrinkStatusBar = thirst;
            stats.ExperienceBar = experience;
            stats.currentExpText = expText;
            stats.PlayerStatusPnl = statusPnl;
            stats.PriceForHP = prices["HP"];
            stats.HealthBarOnStatus = shopBars["HP"];
            stats.PriceForMP = prices["MP"];
            stats.StaminaBarOnStatus = shopBars["MP"];
            stats.PriceForEat = prices["Eat"];
            stats.EatBarOnStatus = shopBars["Eat"];
            stats.PriceForDrink = prices["Drink"];
            stats.DrinkBarOnStatus = shopBars["Drink"];
            stats.ScoreOnStatus = score;
            stats.UpdateStatParticles = Make("StatParticles" + (n + 1), body, active: false);
            stats.WatchVideoPnl = statusVideo;
            player.AddComponent<PlayerHealth>();

            // One point, 1 unit ahead, serves the claw and both special attacks.
            Transform attackPoint = Make("AttackPoint" + (n + 1), body, z: 1).transform;
            PlayerAttack attack = player.AddComponent<PlayerAttack>();
            attack.attackPoint = attackPoint;
            attack.attackPrefab = claw;
            // Enemy is the tag the Enemy helper gives, so the claw's hits match every enemy made
            // here.
            attack.HitTags.Add("Enemy");
            attack.useAttackSound = true;
            attack.attackSounds.Add(new AudioClip { name = "swipe" });
            PlayerSpecialAttack special = player.AddComponent<PlayerSpecialAttack>();
            special.WatchVideoBtn = specialVideo;
            // The indexed Select pairs each prefab with its button and count: i 0 is the fireball
            // with Special1, i 1 the shockwave with Special2. Each also gets a cast effect such as
            // Cast1_1, and a refill of 5.
            special.SpecialAttack = new[] { fireball, shockwave }.Select((prefab, i) => new MagicAttack
            {
                AttackPrefab = prefab, AttackPoint = attackPoint, AttackBtn = specials[i], AttacksLeftText = specialCounts[i],
                CastEffect = Make("Cast" + (n + 1) + "_" + (i + 1), body, active: false), RefillAmount = 5,
            }).ToArray();
            player.AddComponent<CharacterMotorC>();
            player.AddComponent<InventoryC>();
            player.AddComponent<Animator>();
            player.AddComponent<PlayerQuestDataC>();
            // The animal has a solid 1-unit box and a kinematic body.
            Box(player, 1, false);
            player.AddComponent<Rigidbody>().isKinematic = true;
        }

        // The nest, made after the animals so that it starts after them.
        NestStatus nest = Make("Nest", x: -20).AddComponent<NestStatus>();
        nest.MainCam = cam;
        nest.MainCanvas = hudCanvas;
        nest.InAppCanvas = inAppCanvas;
        // The nest camera sits 8 units behind the nest and starts inactive.
        nest.NestCam = WithCamera(Make("NestCam", nest.transform, z: -8, active: false));
        nest.NestStatusPnl = Make("NestPnl", inAppCanvas.transform, active: false);
        Transform nestPnl = nest.NestStatusPnl.transform;
        nest.NestImage = Make("NestImage", nestPnl).AddComponent<Image>();
        nest.NestProgressBar = Bar("NestProgress", nestPnl);
        nest.NestHealthBar = Bar("NestHealth", nestPnl);
        // The repair price label is a child of the Repair button, just as BuyAmount and WoodAmount
        // sit under their buttons.
        nest.NestRepairPrice = Label("RepairPrice", Btn("Repair", nestPnl, nest.repairNest).transform);
        nest.BuyBtn = Btn("BuyNest", nestPnl, () => nest.UpgradeNest(true));
        nest.BuyAmount = Label("BuyAmount", nest.BuyBtn.transform);
        nest.BuyWithWoodBtn = Btn("BuyWithWood", nestPnl, () => nest.UpgradeNest(false));
        nest.BuyWithWoodAmount = Label("WoodAmount", nest.BuyWithWoodBtn.transform);
        nest.CurrentScore = Label("NestCoins", nestPnl);
        nest.WoodsText = Label("NestWoods", nestPnl);
        Btn("CloseNest", nestPnl, nest.CloseNestStatus);
        nest.WatchVideoPnl = Make("NestVideoPnl", nestPnl, active: false);
        Btn("NestWatchVideo", nest.WatchVideoPnl.transform, nest.watchVideo);
        // NestBtn on the HUD gets a disabled Animator and its own health bar child.
        Button nestBtn = Btn("NestBtn", btns, nest.OpenNestStatus);
        nestBtn.gameObject.AddComponent<Animator>().enabled = false;
        nest.NestHealthBarOnBtn = Bar("NestHealthOnBtn", nestBtn.transform);
        nest.UpgradeParticles = Make("UpgradeParticles", nest.transform, active: false);
        nest.UpdateParticles = Make("UpdateParticles", nest.transform, active: false);
        nest.LevelUpPopup = Label("LevelUpPopup", hud, "Nest level up!", false).gameObject;
        // There are five nest levels. For i 2, health is 140, 9 points are needed for the next
        // level, and buying costs 900. The last level has 0 for both next-level values.
        nest.nests = Enumerable.Range(0, 5).Select(i => new NestStatus.Nests
        {
            Nest = Make("Nest" + (i + 1), nest.transform, active: false), Health = 100 + 20 * i, PointsNeededForNext = i < 4 ? 3 * (i + 1) : 0,
            RepairPrice = 50, RepairValue = 25, BuyingPrice = i < 4 ? 300 * (i + 1) : 0, NestImage = Blank("nest" + (i + 1)),
        }).ToArray();


        // The inventory, opened from the HUD.
        GameObject inventoryCanvas = Make("InventoryCanvas", active: false);
        InventoryUiCanvasC inventory = inventoryCanvas.AddComponent<InventoryUiCanvasC>();
        inventory.database = items;
        inventory.moneyText = Label("InvCoins", inventoryCanvas.transform);
        // The loop stores into itemIcons, itemQty and BuyBtn by index, so those arrays must
        // already hold at least five entries.
        for (int i = 0; i < 5; i++)
        {
            // The for variable is shared by every pass, so the lambdas capture this copy. Without
            // it, every button would see 5. UseItem takes the 0-based slot and watchVideo the
            // 1-based one.
            int slot = i;
            inventory.itemIcons[i] = Btn("Item" + (i + 1), inventoryCanvas.transform, () => inventory.UseItem(slot)).GetComponent<Image>();
            inventory.itemQty[i] = Label("Qty" + (i + 1), inventoryCanvas.transform);
            // The buy buttons get no listener here.
            inventory.BuyBtn[i] = Btn("Buy" + (i + 1), inventoryCanvas.transform, null);
            Btn("More" + (i + 1), inventoryCanvas.transform, () => inventory.watchVideo(slot + 1));
        }
        Btn("CloseInventory", inventoryCanvas.transform, inventory.CloseMenu);
        // The button also redraws the canvas; its Start draws the first opening, before which UpdateUI can't run.
        Btn("Inventory", btns, () => inventoryCanvas.SetActive(true)).onClick.AddListener(() => { if (InventoryUiCanvasC.Ins == inventory) inventory.UpdateUI(); });

        // Cut-scenes: one for quest 1, and the end.
        cutSceneManager cuts = Make("CutScenes").AddComponent<cutSceneManager>();
        cuts.Cam = cam;
        cuts.MsgTxt = message;
        // The actor starts inactive; it is both shown by the cut-scene and looked at by the
        // camera.
        GameObject actor = Make("CutSceneActor", x: 20, z: 10, active: false);
        cuts.SceneInfo = new[]
        {
            new CutSceneInfo
            {
                // This scene is for level 1 and lasts 3 seconds, with the camera placed at
                // (20,3,2).
                cutSceneObjects = new[] { actor, Make("HomeLake", x: 20, z: 12, active: false) },
                CamPosition = Make("CutCamPos", x: 20, y: 3, z: 2).transform, LookAtObject = actor.transform,
                Message = "A friend waits by the lake.", ForLevel = 1, TotalTime = 3,
            },
        };
        cuts.GameEndCutSceneObjects = new[] { Make("EndScene", active: false) };
        cuts.GameEndText = new[] { "The forest is safe.", "Thank you for playing." };

        // The quests, each with its own level.
        quests.Quests = new LevelProperties[61];
        // Each quest gets its own root, Level0 to Level60. By default a quest has one checkpoint,
        // no enemies and a generic instruction, and the branches below override this.
        for (int i = 0; i < 61; i++)
        {
            Transform level = Make("Level" + i).transform;
            LevelProperties quest = quests.Quests[i] = new LevelProperties
            {
                Level = level.gameObject, Enemies = new GameObject[0], EnemyToKill = new GameObject[0],
                Instruction = "Quest " + i + ": reach the checkpoint.", CheckPointsInLevel = 1,
            };
            if (i == 0)
            {
                quest.CheckPointsInLevel = 0;
                quest.EatsInLevel = 1;
                quest.Instruction = "Quest 0: eat something.";
            }
            else if (i == 4 || i == 5 || i == 9)
            {
                // Quest 4 uses two Findable items, and quests 5 and 9 use two Pickable ones. All
                // are placed under the level at (40,0,10) and (40,0,15).
                quest.CheckPointsInLevel = 0;
                quest.QuestGiver = giver;
                quest.PicksInLevel = 2;
                quest.Instruction = "Quest " + i + ": bring the QuestGiver what it asks for.";
                string[] names = i == 4 ? new[] { "Book", "Bottle" } : i == 5 ? new[] { "SheepKid", "Spear" } : new[] { "WolfPack", "Book9" };
                for (int k = 0; k < 2; k++)
                {
                    Pointed(Make(names[k], level, x: 40, z: 10 + 5 * k, tag: i == 4 ? "Findable" : "Pickable")).AddComponent<GainExp>();
                }
            }
            else if (i == 6)
            {
                quest.CheckPointsInLevel = 0;
                // Quest 6 has no checkpoints and sets HouseLevel 1.
                quest.HouseLevel = 1;
                quest.Instruction = "Quest 6: raise the nest to level 2.";
            }
            else if (i == 8)
            {
                quest.CheckPointsInLevel = 0;
                // Three wolves stand at x 40, 42 and 44 under the level. At most 2 spawn, and only
                // the first two must be killed.
                quest.Enemies = new[] { Enemy("Wolf1", level, 40), Enemy("Wolf2", level, 42), Enemy("Wolf3", level, 44) };
                quest.MaxEnemiesToSpawn = 2;
                quest.EnemyToKill = quest.Enemies.Take(2).ToArray();
                quest.Instruction = "Quest 8: drive off the wolves.";
            }
            else if (i == 46 || i == 60)
            {
                // The cages stand in the world; the attack breaks them only in their quests.
                quest.Instruction = "Quest " + i + ": break the cage.";
                // The cages are made at the root, at x 45 or 47, not under their level, and
                // CheckPointsInLevel stays 1. Each has a solid box, a disabled Animator and 60
                // health.
                GameObject cage = Box(Make("Cage" + i, x: i == 46 ? 45 : 47), 1, false).gameObject;
                cage.AddComponent<Animator>().enabled = false;
                cageHealth health = cage.AddComponent<cageHealth>();
                health.MaxHealth = 60;
                health.HealthPnl = Make("Cage" + i + "Health", cage.transform);
                health.HealthBar = health.HealthPnl.AddComponent<Image>();
                health.HitParticles = Make("Cage" + i + "Hit", active: false);
                health.BlastParticles = Make("Cage" + i + "Blast", active: false);
            }
            else
            {
                // The checkpoint is a trigger at z -4 for even quests and 4 for odd ones: Level 10
                // gets -4, Level 7 gets 4.
                GameObject point = Box(Make("CheckPoint" + i, level, x: 40, z: i % 2 == 0 ? -4 : 4, tag: "CheckPoint")).gameObject;
                Make("Marker" + i, point.transform);
                Make("Rock" + i, point.transform).AddComponent<Rigidbody>().isKinematic = true;
                if (i == 12)
                {
                    // Quest 12's checkpoint also carries a guard whose AI and agent are disabled.
                    GameObject guard = Make("Guard12", point.transform);
                    guard.AddComponent<Emerald_AI>().enabled = false;
                    guard.AddComponent<NavMeshAgent>().enabled = false;
                }
            }
        }
    }

    /// <summary>The chosen animal's component, for the HUD buttons that all three animals share.</summary>
    static T Active<T>() => QuestManager.ins.Player[QuestManager.ins.currentPlayer].GetComponent<T>();

    /// <summary>
    /// The tag is set as the object is built. The position is set after parenting, so x, y and z
    /// are relative to the parent: Mouth1 sits 1 up and 0.5 ahead of its animal. Activation is set
    /// last.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// The same object is returned, so the camera can be added inside another call.
    /// </summary>
    static GameObject WithCamera(GameObject g)
    {
        g.AddComponent<Camera>();
        return g;
    }

    /// <summary>
    /// Colliders are triggers unless the caller passes false. The cube size is the same on all
    /// three axes.
    /// </summary>
    static BoxCollider Box(GameObject g, float size = 1, bool trigger = true)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = Vector3.one * size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The pointer is a child 2 units above, named after the object with a Pointer suffix.
    /// </summary>
    static GameObject Pointed(GameObject g)
    {
        Box(g).gameObject.AddComponent<UI_Enabler>().Pointer = Make(g.name + "Pointer", g.transform, y: 2);
        return g;
    }

    /// <summary>
    /// The Button, added without an Image, lets the tap command target the enemy, which turns on
    /// its inactive target icon.
    /// </summary>
    static GameObject Enemy(string name, Transform parent, float x, bool active = true)
    {
        GameObject enemy = Make(name, parent, x, 0, 0, active, "Enemy");
        enemy.AddComponent<Emerald_AI>();
        enemy.AddComponent<NavMeshAgent>();
        Box(enemy, 1, false);
        EnemyTarget target = enemy.AddComponent<EnemyTarget>();
        target.TargetIcon = Make(name + "Target", enemy.transform, y: 2, active: false);
        enemy.AddComponent<Button>().onClick.AddListener(() => target.EnableTarget());
        return enemy;
    }

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        Text label = Make(name, parent, active: active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A bar is a bare Image, which show prints with its fill amount.
    /// </summary>
    static Image Bar(string name, Transform parent) => Make(name, parent).AddComponent<Image>();

    /// <summary>
    /// The Image is added before the Button. A null tap leaves the button without a listener.
    /// </summary>
    static Button Btn(string name, Transform parent, Action tap)
    {
        GameObject g = Make(name, parent);
        g.AddComponent<Image>();
        Button button = g.AddComponent<Button>();
        if (tap != null) button.onClick.AddListener(tap);
        return button;
    }

    /// <summary>
    /// The sprite has only a name, which show prints as sprite=.
    /// </summary>
    static Sprite Blank(string name) => new Sprite { name = name };

    /// <summary>A private field that the Inspector would fill.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
