/*
 * Runs the game process into the hangar and checks ship browsing, gem and store purchases,
 * settings that persist between runs, and which systems and levels can be opened. Runs that share
 * a save folder check what an earlier run stored.
 */
using Xunit;

public class HangarTests
{
    /// <summary>
    /// Prefix that opens the planetary systems screen from the hangar.
    /// </summary>
    const string Systems = "tap PlayBtn\nwait 1\n";

    [Fact]
    public void BrowsingShowsEachShipAndTheOwnedOneShownStaysSelected()
    {
        // With every ship owned, the last ship shown stays selected, and it is still selected in a
        // fresh run on the same saves.
        string saves = Start.Saves(0, allShips: true);
        string output = Start.Hangar("tap NextBtn\nwait 1\nshow\ntap NextBtn\ntap NextBtn\ntap PrevBtn\nwait 1\nshow\n", saves);
        Assert.Contains("ShipName: WARDEN", output);
        Assert.Contains("ShipLife: 15000", output);
        Assert.Contains("ShipName: HAMMER", Start.LastShow(output));
        // The player name shown is the system user name in upper case, not the "pilot" written
        // into these saves.
        Assert.Contains("PlayerName: " + System.Environment.UserName.ToUpper(), output);
        Assert.Contains("ShipName: HAMMER", Start.Hangar("show\n", saves));
    }

    [Fact]
    public void ALockedShipIsBoughtWithGemsOnlyWhenThePlayerHasEnough()
    {
        // Tapping Play with a locked ship opens its purchase dialog, and buying it with 0 gems
        // fails while the count stays at 0.
        string poor = Start.Hangar("tap NextBtn\ntap PlayBtn\nwait 1\ntap PurchaseBuyBtn\nwait 1\nshow\n");
        Assert.Contains("PurchaseTitle: WARDEN", poor);
        Assert.Contains("Price: 10", poor);
        Assert.Contains("ErrorText: YOU DON'T HAVE ENOUGH GEMS", poor);
        Assert.Contains("PlayerGems: 0", poor);

        // 25 gems less the price of 10 leaves 15, and a later run on these saves still reads that
        // amount.
        string saves = Start.Saves(25);
        string rich = Start.Hangar("tap NextBtn\ntap BuyBtn\nwait 1\ntap PurchaseBuyBtn\nwait 1\nshow\n" + Systems + "show\n", saves);
        Assert.Contains("PlayerGems: 15", rich);
        Assert.DoesNotContain("ErrorText", rich);
        Assert.Contains("Title: PLANETARY SYSTEMS", Start.LastShow(rich));
        string again = Start.Hangar("show\n", saves);
        Assert.Contains("ShipName: WARDEN", again);
        Assert.Contains("PlayerGems: 15", again);
    }

    [Fact]
    public void ShopDialogsShowStorePricesAndTheUnpaidAnswer()
    {
        // Each store item opens a dialog with its price, and the store declines payment here.
        // Pressing Escape twice, with a release between, closes the dialogs back to the hangar.
        string output = Start.Hangar("tap ShopBtn\nwait 1\ntap GemsBtn\nwait 1\nshow\ntap PurchaseBuyBtn\nwait 1\nshow\n"
            + "tap ErrorOkBtn\ntap PurchaseCloseBtn\ntap DoublerBtn\nwait 1\nshow\ntap PurchaseCloseBtn\ntap AdRemovalBtn\nwait 1\nshow\n"
            + "tap PurchaseCloseBtn\ntap RestoreBtn\nwait 1\nshow\npress Escape\nwait 0.2\nrelease Escape\npress Escape\nwait 0.2\nshow\n");
        string[] shows = output.Split("scene ");
        Assert.Contains("Price: $0.99", shows[1]);
        Assert.Contains("[Store] Purchase gemspack: unpaid", output);
        Assert.Contains("ErrorText: THE PURCHASE COULD NOT BE COMPLETED", shows[2]);
        Assert.Contains("Price: $1.99", shows[3]);
        Assert.Contains("Price: $2.99", shows[4]);
        Assert.Contains("ErrorText: PURCHASES RESTORED", shows[5]);
        Assert.DoesNotContain("ShopCloseBtn", shows[6]);
        Assert.Contains("PlayerGems: 0", shows[6]);
    }

    [Fact]
    public void SettingsTogglesAreSavedAndRateOpensTheStorePageOnAndroid()
    {
        string saves = Start.NewSaves();
        // Music off is saved. The second run also turns sound off while music stays off, and Rate
        // opens a store page only with the Android platform set.
        string output = Start.Hangar("tap SettingsBtn\nwait 1\ntap MusicBtn\ntap RateBtn\nshow\n", saves, platform: "Android");
        Assert.Contains("MusicState #D6D6D6", output);
        Assert.Contains("SoundState #0FFFFF", output);
        Assert.Contains("[Application] OpenURL https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME&hl=en", output);
        string again = Start.Hangar("tap SettingsBtn\nwait 1\ntap SoundBtn\ntap RateBtn\nshow\n", saves);
        Assert.Contains("MusicState #D6D6D6", again);
        Assert.Contains("SoundState #D6D6D6", again);
        Assert.DoesNotContain("OpenURL", again);
    }

    [Fact]
    public void OpenSystemsAndAvailableLevelsLoadTheLevelWithTheSelectedShip()
    {
        // Tapping Psr leaves the systems screen up, and tapping Level1, which is not open yet,
        // leaves the hangar scene. Level0 loads with full life.
        string output = Start.Hangar(Systems + "show\ntap PsrBtn\nwait 1\nshow\ntap SolarBtn\nwait 1\nshow\n"
            + "tap Level1Btn\nwait 3\nshow\ntap Level0Btn\nwait 5\nshow\n");
        string[] shows = output.Split("scene ");
        Assert.Contains("Progress: 0/2", shows[1]);
        Assert.Contains("State #0FFFFF", shows[1]);
        Assert.Contains("Title: PLANETARY SYSTEMS", shows[2]);
        Assert.Contains("[Level0Btn] #0FFFFF", shows[3]);
        Assert.Contains("[Level1Btn] #FFFFFF", shows[3]);
        Assert.StartsWith("Hangar", shows[4]);
        Assert.StartsWith("Level0", shows[5]);
        Assert.Contains("Life: 100%", shows[5]);
    }

    [Fact]
    public void AfterTheLastLevelIsWonEverySystemIsPassedAndItsLevelsReplay()
    {
        // With every level passed, each of the three systems shows 2/2 and the last level still
        // loads.
        string output = Start.Hangar(Systems + "show\ntap UpsilonBtn\nwait 1\ntap Level5Btn\nwait 5\nshow\n", Start.Saves(0, seenTutorial: true, allPassed: true));
        string[] shows = output.Split("scene ");
        Assert.Equal(3, shows[1].Split("Progress: 2/2").Length - 1);
        Assert.Equal(3, shows[1].Split("State #00FF00").Length - 1);
        Assert.StartsWith("Level5", shows[2]);
    }
}
