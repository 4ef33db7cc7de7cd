/*
 * Checks the main menu: the start screen, the locked animals, the ways into a game with the shop
 * and an interstitial ad, the back-key panels, sound, the player name and the offer panel. Tests
 * run in MainMenu before any Game call. When a test needs another start state, it sets
 * PlayerPrefs, QuestManager.IsFirstBuy or a purchase first and then reloads MainMenu with
 * Engine.Load, so the menu starts from that state. Ads and opened links are checked through the
 * lines the host prints.
 */
using System.Linq;
using SIS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void StartScreenIsTheMenuOrTheShopOnFirstBuy()
    {
        Run("wait 0.02");
        Assert.True(Shown("MainPanel"));
        Assert.False(Shown("InApp"));
        // With IsFirstBuy set, the reloaded menu must open on the shop instead of the main panel.
        QuestManager.IsFirstBuy = true;
        Engine.Load("MainMenu");
        Run("wait 0.02");
        Assert.True(Shown("InApp"));
        Assert.False(Shown("MainPanel"));
    }

    [Fact]
    public void LockedAnimalsOpenWithTheirKeyAndTheChoiceIsSavedAndShown()
    {
        Run("tap Play", "tap Animal2");
        // A locked animal must refuse the tap.
        Assert.Contains("Animal2 can't be tapped", printed);
        // activeP2 unlocks animal 2 only, so Animal3 is still refused. Choosing Animal2 saves
        // Player as 1 and shows the animal2 sprite.
        PlayerPrefs.SetInt("activeP2", 1);
        Engine.Load("MainMenu");
        Run("tap Play", "tap Animal3", "tap Animal2");
        Assert.Contains("Animal3 can't be tapped", printed);
        Assert.Equal(1, PlayerPrefs.GetInt("Player"));
        Assert.Equal("animal2", Get<Image>("SelectedAnimal").sprite.name);
        Assert.True(Shown("ChooseGamePnl"));
    }

    [Fact]
    public void EveryWayToPlayLeadsToTheShopWithAnInterstitialUnlessNoAdsIsOwned()
    {
        Run("tap Play", "tap Animal1", "tap PlayGame");
        Assert.True(Shown("InApp"));
        Assert.Equal(1, Printed("ConsoliAds: interstitial"));
        foreach (string way in new[] { "FreeMode", "BonusYes", "BonusNo" })
        {
            Engine.Load("MainMenu");
            // The free mode route and both bonus answers must each reach the shop as well.
            Run("tap Play", "tap Animal1", "tap Bonus", "tap " + way);
            Assert.True(Shown("InApp"));
        }
        DBManager.SetPurchase("no_ads", 1);
        Engine.Load("MainMenu");
        Run("tap Play", "tap Animal1", "tap PlayGame");
        Assert.True(Shown("InApp"));
        // Printed counts over the whole test, so a count still at 1 means that no interstitial
        // played once no_ads was owned.
        Assert.Equal(1, Printed("ConsoliAds: interstitial"));
    }

    [Fact]
    public void TheShopStartsTheGameAfterTwoSecondsWithTheChosenAnimal()
    {
        PlayerPrefs.SetInt("activeP3", 1);
        Engine.Load("MainMenu");
        // The shop must still show at 1.8 s, and by 2.1 s only the chosen third animal is in the
        // game, on quest 0.
        Run("tap Play", "tap Animal3", "tap FreeMode", "tap StartGame", "wait 1.8");
        Assert.True(Shown("InApp"));
        Run("wait 0.3");
        Assert.True(Shown("Player3"));
        Assert.False(Shown("Player1"));
        Assert.Equal("Quest 0: eat something.", Text("Instruction"));
    }

    [Fact]
    public void DemoGoesStraightIntoTheGameAsTheFirstAnimal()
    {
        // The saved choice of 2 must be ignored by Demo, which plays as the first animal and saves
        // demo as 1.
        PlayerPrefs.SetInt("Player", 2);
        Run("tap Demo");
        Assert.True(Shown("Player1"));
        Assert.False(Shown("Player3"));
        Assert.Equal(1, PlayerPrefs.GetInt("demo"));
    }

    [Fact]
    public void BackKeyLeadsThroughRateAndExitPanels()
    {
        Run("key Escape");
        Assert.True(Shown("RatePnl"));
        Assert.False(Shown("MainPanel"));
        // From the rate panel, RateLater leads to the exit panel, and ExitNo there returns to the
        // main panel.
        Run("tap RateLater", "tap ExitNo");
        Assert.True(Shown("MainPanel"));
        Assert.False(Shown("ExitPnl"));
        Run("key Escape", "tap RateNow", "tap MoreGames");
        // RateNow and MoreGames must each open a store link, which gives two printed lines.
        Assert.Equal(2, Printed("OpenURL https://play.google.com/store/apps/"));
        Assert.True(Shown("MainPanel"));
        Assert.True(Host.Run("key Escape"));
        Run("tap RateLater");
        // Host.Run must return true for the back key and false once ExitYes is tapped.
        Assert.False(Host.Run("tap ExitYes"));
    }

    [Fact]
    public void SoundTogglesWithTheButtonImage()
    {
        Run("tap Sound");
        // Each tap flips the listener volume between 0 and 1, and the button's sprite must follow.
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("sound_off", Get<Image>("Sound").sprite.name);
        Run("tap Sound");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("sound_on", Get<Image>("Sound").sprite.name);
    }

    [Fact]
    public void TheFirstNameSaveGoesOnToTheShopAndLaterSavesOnlyClose()
    {
        Run("tap ChangeName", "type PlayerName Bruno", "tap SaveName");
        Assert.Equal("Bruno", PlayerPrefs.GetString("PlayerName"));
        // The first save must store the name, show it in the shop and open the shop.
        Assert.Equal("Bruno", Text("PlayerNameInApp"));
        Assert.True(Shown("InApp"));
        // Back leaves the shop, and the reopened name panel must be prefilled with the saved name.
        Run("tap Back", "tap ChangeName");
        Assert.Equal("Bruno", Text("PlayerName"));
        Run("type PlayerName Rex", "tap SaveName");
        // A later save must only close the panel and store the new name, without opening the shop.
        Assert.False(Shown("NamePnl"));
        Assert.False(Shown("InApp"));
        Assert.Equal("Rex", PlayerPrefs.GetString("PlayerName"));
    }

    [Fact]
    public void TheOfferShowsAProductAndPassesOverAnOwnedNoAds()
    {
        QuestManager.IsFirstBuy = true;
        Engine.Load("MainMenu");
        Run("wait 0.02", "tap Offer");
        // Single throws unless exactly one product carries the shown description, and the shown
        // price must be that product's.
        IAPObject shown = Object.FindObjectOfType<IAPManager>().products.Single(p => p.description == Text("OfferText"));
        Assert.Equal(shown.realPrice, Text("OfferPrice"));
        // The icon must show only for products whose id does not contain "player".
        Assert.Equal(!shown.id.Contains("player"), Shown("OfferIcon"));
        DBManager.SetPurchase("no_ads", 1);
        // After no_ads is owned, 30 taps must never offer "Remove all ads". The coins icon must
        // show for the 5000-coin offer, and for any other offer the icon is hidden or shows
        // another sprite.
        for (int i = 0; i < 30; i++)
        {
            Run("tap Offer");
            Assert.NotEqual("Remove all ads", Text("OfferText"));
            Assert.Equal(Text("OfferText") == "5000 coins", Shown("OfferIcon") && Get<Image>("OfferIcon").sprite.name == "coins");
        }
    }
}
