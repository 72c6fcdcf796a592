/*
 * Tests that run game jobs on the stub engine and check the console text they log, or the views
 * and PlayerPrefs they leave behind. Each test calls a job's Run, Build or Show entry point, often
 * inside output, which captures everything written to the console, Debug.Log included. Assertions
 * then match exact log lines, their order and frame times, or returned fields. Test
 * parallelization is turned off for the assembly because the engine keeps its scene, time and
 * prefs in static fields, and output swaps the process-wide Console writer.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    static string output(Action _run)
    {
        StringWriter writer = new StringWriter();
        // Pointing Console at a fresh writer makes the returned text hold only what _run printed,
        // engine logs and game logs alike.
        Console.SetOut(writer);
        _run();
        return writer.ToString();
    }

    [Fact]
    public void CreditsSpawnAfterTheWaitWithTheirSpacing()
    {
        // Each frame moves the items 4 up: 128 * 1424 / 712 / 64.
        string log = output(() => CreditsJob.Run(5f));
        // Both entries sit in one string, so the logo's spawn must be the very next log line after
        // scrolling begins, one frame later at 1.53 against 1.52.
        Assert.Contains("1.52 scrolling; BCreditsScene gone: True\n1.53 spawned GameLogo \"\" y=-772 h=400\n", log);
        Assert.Contains("spawned Heading1 \"Heading\" y=-1102 h=68", log);
        Assert.Contains("spawned Heading2 \"Subheading\" y=-698 h=56", log);
    }

    [Fact]
    public void CreditsRemoveItemsPastTheTopAndStartAgain()
    {
        // credits.txt ends lines with \r\n and holds a blank line.
        string log = output(() => CreditsJob.Run(CreditsJob.Seconds));
        Assert.Contains("removed GameLogo \"\" y=780 h=400", log);
        // The regex dot does not match a newline, so CNLogo's removal, the restart message and the
        // next GameLogo spawn must fall on three consecutive lines.
        Assert.Matches("removed CNLogo .*\n.* all removed; reading starts again\n.* spawned GameLogo", log);
    }

    [Fact]
    public void CreditsEscapeLoadsTheTitle()
    {
        // EndsWith requires the title load to be the last thing logged within the 0.1 seconds run.
        Assert.EndsWith("Escape\nload scene Title\n", output(() => CreditsJob.Run(0.1f)));
    }

    [Fact]
    public void PrizeConfirmRunsOnceAndTheOverlayGoes()
    {
        string log = output(() => PrizeJob.Run(250, "confirm"));
        Assert.Contains("overlay shown, cost 200", log);
        Assert.Contains("confirm callbacks 1, cancel callbacks 0, overlay left: False", log);
    }

    [Fact]
    public void PrizeBranches()
    {
        // 199 and 200 bracket the cost of 200 shown above. Below it no overlay appears, and at
        // exactly 200 one does and Escape takes the cancel path.
        Assert.Contains("no overlay", output(() => PrizeJob.Run(199, "confirm")));
        Assert.Contains("confirm callbacks 0, cancel callbacks 1, overlay left: False", output(() => PrizeJob.Run(200, "escape")));
    }

    [Fact]
    public void TornadoHitsFourTimesOnAlternateSidesAndCleansUp()
    {
        string log = output(() => TornadoJob.Run("Bubbles", "Blossom,Bubbles"));
        Assert.Equal(4, Regex.Matches(log, "EnemyLead plays Hit").Count);
        // Each lands 250 from 100 below the enemy lead at (300, 100), right then left.
        Vector3[] targets = Regex.Matches(log, @"tornado at \((\S+), (\S+),").Select(m => new Vector3(float.Parse(m.Groups[1].Value) - 300f, float.Parse(m.Groups[2].Value))).ToArray();
        Assert.Equal(new[] { true, false, true, false }, targets.Select(t => t.x > 0));
        // The 0.5 tolerance absorbs the one-decimal rounding of Vector3.ToString in the log.
        Assert.All(targets, t => Assert.Equal(250f, t.magnitude, 0.5f));
        Assert.Contains("shown: BlossomFlyIn, Bubbles, EffectLines", log);
        // Cleanup must be the last thing logged: an empty shown list, then the fly-ins at (-800,
        // 0, 0) with unit scale at 6.00.
        Assert.EndsWith(" shown: \n6.00 fly-ins at (-800.0, 0.0, 0.0), scale (1.0, 1.0, 1.0)\n", log);
    }

    [Fact]
    public void TornadoThrowsForAnUnknownGirlBeforePlaying()
    {
        string log = output(() => Assert.Throws<ArgumentOutOfRangeException>(() => TornadoJob.Run("3", "Blossom")));
        // The animator and audio stubs both log "plays", so this proves the throw comes before any
        // animation or sound starts.
        Assert.DoesNotContain("plays", log);
    }

    [Fact]
    public void AgreementOnlineLoadsShowsAndCachesBoth()
    {
        UniWebView view = AgreementsJob.Show(AgreementsJob.Build(true, "English"), "terms");
        // The page's fragment selects the terms text box, and both pages are cached under keys
        // that end with the language.
        Assert.EndsWith("English.html#textBox_tou_a", view.url);
        Assert.True(view.shown);
        Assert.Contains("id=\"textBox_priv_a\"", PlayerPrefs.GetString("PrivacyHTMLEnglish"));
        Assert.Contains("id=\"textBox_tou_a\"", PlayerPrefs.GetString("TermsHTMLEnglish"));
    }

    [Fact]
    public void AgreementBranches()
    {
        UniWebView bundled = AgreementsJob.Show(AgreementsJob.Build(false, "French"), "privacy");
        // Offline French shows the bundled English resource, with the base URL carrying only the
        // privacy fragment.
        Assert.Equal(Resources.Load<TextAsset>("Agreements/English").text, bundled.html);
        Assert.Equal("#textBox_priv_a", bundled.baseUrl);

        CNPopupAgreementManager manager = AgreementsJob.Build(false, "English");
        // Stored after Build and before Show, this cached value is shown instead of the bundled
        // file while offline.
        PlayerPrefs.SetString("TermsHTMLEnglish", "cached");
        Assert.Equal("cached", AgreementsJob.Show(manager, "terms").html);

        manager = AgreementsJob.Build(true, "English", "missing.html");
        PlayerPrefs.SetString("TermsHTMLEnglish", "cached");
        // A page that fails to load leaves the view hidden, keeps the old cached terms and stores
        // no privacy page.
        Assert.False(AgreementsJob.Show(manager, "terms").shown);
        Assert.Equal("cached", PlayerPrefs.GetString("TermsHTMLEnglish"));
        Assert.False(PlayerPrefs.HasKey("PrivacyHTMLEnglish"));
    }

    [Fact]
    public void DialogueShowsLinesInOrderThenCallsBackOnce()
    {
        string log = output(() => DialogueJob.Run("Bubbles", new[] { "Blossom: Hi", "me: Hello", "And more" }));
        // The anchored pattern needs the first line at 0.50 seconds, "me" replaced by the current
        // girl, an unprefixed line shown under the last speaker, and a single OnComplete as the
        // final line.
        Assert.Matches(@"^0\.50 shows Blossom: Hi\n.* shows Bubbles: Hello\n.* shows Bubbles: And more\n.* OnComplete 1\n$", log);
    }

    [Fact]
    public void DialogueBuilderErrors()
    {
        DialogueJob.Build("Blossom");
        DialogueBuilder dialogue = DialogueJob.Parse(new[] { "me: Hi" });
        dialogue.Go();
        // Adding after Go throws. A fresh builder throws NullReferenceException on its first Add,
        // and after Build("3") AddAsCurrentGirl throws out of range.
        Assert.Throws<Exception>(() => dialogue.Add("More"));
        Assert.Throws<NullReferenceException>(() => new DialogueBuilder().Add("First"));
        DialogueJob.Build("3");
        Assert.Throws<ArgumentOutOfRangeException>(() => new DialogueBuilder().AddAsCurrentGirl("Hi"));
    }

    [Fact]
    public void AdShowsRequestsTheNextAndCallsBackAFrameLater()
    {
        string log = output(() => AdJob.Run(RuntimePlatform.IPhonePlayer));
        Assert.StartsWith("appId: ios-app-placeholder\nadUnit: ios-rewarded-placeholder\n", log);
        // Each show is logged after a frame and requests the same ad unit again, and its callback
        // follows in the next frame, at 0.03 and then 0.06 seconds.
        Assert.Contains("after frame 1\nad shown: ios-rewarded-placeholder\nadUnit: ios-rewarded-placeholder\n0.03 callback 1 in frame 2", log);
        Assert.Contains("after frame 3\nad shown: ios-rewarded-placeholder\nadUnit: ios-rewarded-placeholder\n0.06 callback 2 in frame 4", log);
    }

    [Fact]
    public void AdWithNoneLoadedCallsBackAtOnce()
    {
        AdJob.Build(RuntimePlatform.Android);
        // With no ad loaded, the callback runs inside Show itself, in frame 0 before any frame has
        // run. After one Program step it still comes at once, in frame 1.
        Assert.Contains("callback 1 in frame 0", output(() => AdJob.Show(1)));
        AdJob.Build(RuntimePlatform.Android, "");
        Program.Run(Program.Step);
        Assert.EndsWith("callback 1 in frame 1\n", output(() => AdJob.Show(1)));
    }
}
