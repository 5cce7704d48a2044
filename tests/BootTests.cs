/*
 * Runs the game process through the boot and checks the loading screen, then the hangar's ship and
 * player data.
 */
using Xunit;

public class BootTests
{
    [Fact]
    public void BootShowsLoadingThenHangarWithShipAndPlayer()
    {
        string output = Start.Run("wait 1\nshow\nwait 6\nshow\n");
        // Element 0 is whatever came before the first show, so the scenes start at index 1.
        string[] scenes = output.Split("scene ");
        Assert.StartsWith("Loading", scenes[1]);
        Assert.Contains("LoadingText: LOADING", scenes[1]);
        Assert.StartsWith("Hangar", scenes[2]);
        Assert.Contains("ShipName: SCOUT", scenes[2]);
        Assert.Contains("ShipLife: 10000", scenes[2]);
        Assert.Contains("PlayerGems: 0", scenes[2]);
        Assert.Contains("[Social] Authenticate", output);
    }
}
