/*
 * Each test runs the game process, most in a mode chosen by a command-line argument, and checks
 * what it prints. The tests cover hangar texts chosen by LANG, benchmark labels, the wheel's
 * clamped motion amount, material caching and disposal, and JSON arrays written and read back.
 */
using System.Linq;
using Xunit;

public class ExtrasTests
{
    [Fact]
    public void SpanishSystemsGetTheSpanishTextsAndOthersEnglish()
    {
        // The LANG environment variable picks the language, and the French locale falls back to
        // the English texts.
        string spanish = Start.Hangar("show\n", lang: "es_ES.UTF-8");
        Assert.Contains("PlayBtnLabel: JUGAR", spanish);
        Assert.Contains("ShipName: EXPLORADOR", spanish);
        Assert.Contains("PlayBtnLabel: PLAY", Start.Hangar("show\n", lang: "fr_FR.UTF-8"));
    }

    [Fact]
    public void Benchmark03SpawnsTextMeshProOrTextMeshLabels()
    {
        // The nulls keep Start.Run's defaults (a fresh save folder, C.UTF-8 and no platform), so
        // only the mode arguments change.
        string[] tmp = Start.Run("", null, null, null, "benchmark").Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(12, tmp.Count(l => l == "TextMeshPro @ size 96 (1.0, 1.0, 0.0, 1.0) Center"));
        // The extra "1" argument switches the benchmark to the other label type, and each run must
        // print exactly 12 matching labels.
        string[] mesh = Start.Run("", null, null, null, "benchmark", "1").Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(12, mesh.Count(l => l == "TextMesh @ size 96 (1.0, 1.0, 0.0, 1.0) MiddleCenter font Arial material Arial Material"));
    }

    [Fact]
    public void WheelSpinsWithTheArrowKeysAndItsMotionAmountIsClamped()
    {
        string output = Start.Run("press UpArrow\nwait 0.5\nshow\nwait 3\nshow\nrelease UpArrow\npress DownArrow\nwait 6\nshow\n", null, null, null, "wheel");
        string[] lines = output.Split('\n').Where(l => l.StartsWith("wheel")).ToArray();
        // After half a second of UpArrow the velocity is negative and the motion amount is still
        // below 0.2. The later readings show it held at +0.25, and then at -0.25 after six seconds
        // of DownArrow.
        Assert.Matches(@"velocity -\d+\.\d+ _MotionAmount 0\.[01]\d\d$", lines[0]);
        Assert.EndsWith("_MotionAmount 0.250", lines[1]);
        Assert.EndsWith("_MotionAmount -0.250", lines[2]);
    }

    [Fact]
    public void MaterialFactoryMakesOneMaterialPerShaderAndDisposesThem()
    {
        string output = Start.Run("", null, null, null, "postfx");
        Assert.Contains("PostFX - Hologram (Custom/Hologram) cached", output);
        Assert.Contains("PostFX - VertexColor (Custom/VertexColor) cached", output);
        Assert.Contains("Shader not found (Hidden/Missing)", output);
        Assert.Contains("Custom/Hologram destroyed", output);
        Assert.DoesNotContain("alive", output);
    }

    [Fact]
    public void JsonHelperWritesArraysAndReadsThemBack()
    {
        string output = Start.Run("", null, null, null, "json");
        Assert.Contains("{\"Items\":[{\"levelId\":0,\"pSystem\":0,\"score\":120},{\"levelId\":1,\"pSystem\":0,\"score\":80}]}", output);
        Assert.Contains("{\n    \"Items\": [", output);
        Assert.Contains("level 1 system 0 score 80", output);
    }
}
