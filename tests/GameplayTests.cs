/*
 * Drives the game process from the hangar into level 0 with the Level0 prefix and checks the text
 * of each show: tutorial, scoring, pause, death and continue, victory with saved progress, touch
 * steering and second weapons. Number reads an integer field out of a show so tests can compare
 * values.
 */
using Xunit;

public class GameplayTests
{
    /// <summary>
    /// Play, then the Solar system, then the first level, followed by a six-second wait; every test
    /// appends its own commands after this.
    /// </summary>
    const string Level0 = "tap PlayBtn\nwait 1\ntap SolarBtn\nwait 1\ntap Level0Btn\nwait 6\n";

    static int Number(string show, string name)
    {
        // Takes the text after the first "name: " (the name's length plus two for the colon and
        // space) up to the next percent sign or newline, so "Life: 42%" gives 42.
        string rest = show.Substring(show.IndexOf(name + ": ") + name.Length + 2);
        return int.Parse(rest.Substring(0, rest.IndexOfAny(new[] { '%', '\n' })));
    }

    [Fact]
    public void FirstGameRunsTheTutorialThenEnemiesGemsHitsAndTheSecondWeapon()
    {
        // Both runs share this fresh save folder, so the final run sees the tutorial already
        // dismissed.
        string saves = Start.NewSaves();
        string output = Start.Hangar(Level0 + "show\ntap TutorialOkBtn\nwait 1\ntap SecWeaponBtn\nwait 20.5\nshow\n", saves);
        string[] shows = output.Split("scene ");
        Assert.Contains("TutorialText: DRAG", shows[1]);
        Assert.DoesNotContain("TutorialText", shows[2]);
        Assert.True(Number(shows[2], "Score") >= 60);
        Assert.True(Number(shows[2], "Gems") >= 2);
        Assert.True(Number(shows[2], "Life") < 30);
        Assert.Contains("RedLeft #FF0000", shows[2]);
        Assert.Contains("[SecWeaponBtn] disabled", shows[2]);
        Assert.DoesNotContain("TutorialText", Start.Hangar(Level0 + "show\n", saves));
    }

    [Fact]
    public void PauseFreezesTheGameUntilResumed()
    {
        // Two shows taken five seconds apart while paused must be identical, so nothing advances.
        // Escape after closing settings resumes the game, and gems grow during the last eight
        // seconds.
        string output = Start.Hangar(Level0 + "tap TutorialOkBtn\nwait 11\ntap PauseBtn\nwait 1\nshow\nwait 5\nshow\n"
            + "tap PauseSettingsBtn\nshow\ntap SettingsCloseBtn\npress Escape\nwait 8\nshow\n");
        string[] shows = output.Split("scene ");
        Assert.Contains("Title: PAUSE", shows[1]);
        Assert.Equal(shows[1], shows[2]);
        Assert.Contains("[MusicBtn]", shows[3]);
        Assert.DoesNotContain("Title: PAUSE", shows[4]);
        Assert.True(Number(shows[4], "Gems") > Number(shows[2], "Gems"));
    }

    [Fact]
    public void DeathOffersAContinueThroughARewardedAdThenPlayAgainAndMainMenu()
    {
        // Saves(0) gives a player with no gems, and 27 seconds of play reaches game over; the
        // continue goes through a rewarded ad and ends in the pause screen.
        string output = Start.Hangar(Level0 + "tap TutorialOkBtn\nwait 27\nshow\ntap ContinueBtn\nwait 1\nshow\ntap ResumeBtn\nwait 0.5\nshow\n",
            Start.Saves(0));
        string[] shows = output.Split("scene ");
        Assert.Contains("Title: GAME OVER", shows[1]);
        Assert.Contains("Life: 0%", shows[1]);
        Assert.Contains("[Ads] Show rewardedVideo", output);
        Assert.Contains("Title: PAUSE", shows[2]);
        Assert.Contains("Life: 100%", shows[3]);

        // Play again restarts with score 0 and full life, and a second death then leads back to
        // the hangar through the main menu button.
        string again = Start.Hangar(Level0 + "tap TutorialOkBtn\nwait 27\ntap PlayAgainBtn\nwait 0.5\nshow\nwait 27\ntap GameOverMainMenuBtn\nwait 5\nshow\n");
        string[] againShows = again.Split("scene ");
        Assert.Contains("Score: 0", againShows[1]);
        Assert.Contains("Life: 100%", againShows[1]);
        Assert.StartsWith("Hangar", againShows[2]);
    }

    [Fact]
    public void TheFinishLineWinsSavesProgressSharesAndOpensTheNextLevel()
    {
        string saves = Start.NewSaves();
        // Pressing D after 23.5 seconds steers around the obstacle so the run reaches the finish.
        // The victory score must then show up in the score report and in the share text.
        string output = Start.Hangar(Level0 + "tap TutorialOkBtn\nwait 23.5\npress D\nwait 12\nshow\ntap ShareBtn\ntap NextBtn\nwait 6\nshow\n", saves);
        string[] shows = output.Split("scene ");
        Assert.Contains("Title: VICTORY", shows[1]);
        Assert.Contains("DefEnemiesTxt: 4", shows[1]);
        int score = Number(shows[1], "ScoreTxt");
        Assert.Contains("[Social] ReportScore " + score, output);
        Assert.Contains("[Share] Share title=" + AEConfig.shareTitle, output);
        Assert.Contains(score + " points", output);
        Assert.StartsWith("Level1", shows[2]);
        Assert.Contains("Life: 100%", shows[2]);

        // A second run on the same saves checks that the win was stored, with progress 1/2 and the
        // best score.
        string hangar = Start.Hangar("tap PlayBtn\nwait 1\nshow\ntap SolarBtn\nwait 1\nshow\n", saves);
        Assert.Contains("Progress: 1/2", hangar);
        Assert.Contains("[Level0Btn] #00FF00", hangar);
        Assert.Contains("[Level1Btn] #0FFFFF", hangar);
        Assert.Contains("PlayerScore: " + score, hangar);

        // Saves with only four level slots, all passed, must still let level 4 be played to
        // victory.
        string older = Start.Hangar("tap PlayBtn\nwait 1\ntap UpsilonBtn\nwait 1\ntap Level4Btn\nwait 6\ntap TutorialOkBtn\nwait 23.5\npress D\nwait 12\nshow\n",
            Start.Saves(0, allPassed: true, levels: 4));
        Assert.Contains("Title: VICTORY", Start.LastShow(older));
    }

    [Fact]
    public void OnAPhoneDraggingOnTheLeftSteersAroundTheObstacle()
    {
        // Drags at x 300 from y 768 to 1100, then lifts, with the platform set to Android.
        string drag = "touch 300 768\nwait 0.1\ntouch 300 1100\nwait 0.5\nuntouch\n";
        string output = Start.Hangar(Level0 + "tap TutorialOkBtn\nwait 23.5\n" + drag + "wait 12\nshow\n", platform: "Android");
        Assert.Contains("Title: VICTORY", Start.LastShow(output));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void EachShipFiresItsOwnSecondWeaponOnce(int ship)
    {
        // Taps NextBtn once per ship index to select that ship. Saves(0, true, true) owns all
        // ships and has seen the tutorial, so the level starts without it.
        string browse = string.Concat(System.Linq.Enumerable.Repeat("tap NextBtn\n", ship));
        string output = Start.Hangar(browse + Level0 + "tap SecWeaponBtn\nwait 6\ntap SecWeaponBtn\nshow\n", Start.Saves(0, true, true));
        Assert.Contains("[SecWeaponBtn] disabled", output);
        Assert.Contains("Life: 100%", output);
    }
}
