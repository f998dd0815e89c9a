/*
 * Drives the Tutorial scene through Program.RunLine, each line giving frames to run and,
 * optionally, a key. The tests check the soldier panel, the fight each stage places and the way
 * back to Start. Soldier counts come from SpawnController, map snapshots from MapController, and
 * the controller is found by its object name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The Tutorial scene as the start builds it, chosen on the menu.</summary>
public class TutorialTests
{
    static TutorialController Tutorial() { return GameObject.Find("TutorialController").GetComponent<TutorialController>(); }
    /// <summary>
    /// Counts units on both sides by adding the lists GetChessList returns for true and for false.
    /// </summary>
    static int Soldiers() { return SpawnController.instance.GetChessList(true).Count + SpawnController.instance.GetChessList(false).Count; }
    /// <summary>
    /// Reads 144 cells, x from 0 to 15 and y from 0 to 8, into one flat array, so two snapshots
    /// compare element by element.
    /// </summary>
    static int[] Cells() { return Enumerable.Range(0, 144).Select(i => World.Code(i / 9, i % 9)).ToArray(); }

    [Fact]
    public void StageZeroShowsTheControlsUntilSpaceLeftShoulderOrSixtySeconds()
    {
        foreach (string line in new[] { "1 Space", "1 pad1.leftShoulder", "20" })
        {
            World.Play("Tutorial", 1);
            TutorialController tutorial = Tutorial();
            Assert.StartsWith("To spawn soldiers, rotate the right stick", tutorial.tutorialText.text);
            // For the timeout case 3580 frames run first, so the following 20 make 3600, sixty
            // seconds.
            if (line == "20") Program.RunLine("3580");
            Assert.True(GameObject.Find("Cold Hero") != null);
            Program.RunLine(line);
            Assert.Null(GameObject.Find("Cold Hero"));
            Program.RunLine("70");
            Assert.Null(GameObject.Find("Cold Hero"));
            Assert.False(tutorial.tutorialPanel.activeSelf);
            Assert.Equal("Saber", tutorial.soldierNameText.text);
        }
    }

    [Fact]
    public void EachStageShowsItsSoldierThenPlacesItsFightWithTheClockHeld()
    {
        World.Play("Tutorial");
        TutorialController tutorial = Tutorial();
        string[] names = { "Saber", "Archer", "Mage", "Assasin" };
        int[] soldiers = { 2, 9, 9, 8 };
        for (int stage = 1; stage <= 4; stage++)
        {
            // The fourth stage starts with no key. After 1490 more frames the third fight's units
            // are still there, and they clear within ten frames.
            if (stage < 4) Program.RunLine("1 Space");
            else
            {
                Program.RunLine("1490");
                Assert.NotEqual(0, Soldiers());
                Assert.True(World.Until(() => Soldiers() == 0, 10));
            }
            Assert.Equal(0, Soldiers());
            Program.RunLine("30");
            if (stage > 1)
            {
                // Thirty frames into the change, the previous soldier's name is still shown, half
                // faded.
                Assert.Equal(names[stage - 2], tutorial.soldierNameText.text);
                Assert.InRange(tutorial.soldierNameText.color.a, 0.4f, 0.6f);
            }
            Program.RunLine("60");
            Assert.Equal(names[stage - 1], tutorial.soldierNameText.text);
            Assert.InRange(tutorial.soldierStatsPanel.GetComponent<UnityEngine.UI.Image>().color.a, 0.4f, 0.6f);
            Assert.Contains(names[stage - 1] == "Mage" ? "Blast" : names[stage - 1] == "Assasin" ? "Blink" : "None", tutorial.soldierAbilityText.text);
            Assert.NotEqual("", tutorial.soldierStrategyText.text);
            Assert.Equal(tutorial.soldierImageList[stage - 1], tutorial.soldierImage.sprite);
            Assert.Equal(tutorial.soldierImageExtraList[stage - 1] != null, tutorial.soldierImageExtra.gameObject.activeSelf);
            Program.RunLine("35");
            // Thirty-five frames after the stats show, the stage's fight is placed, with 2, 9, 9
            // and 8 units.
            Assert.Equal(soldiers[stage - 1], Soldiers());
            int[] placed = Cells();
            // The map stays frozen for 110 frames and has changed 70 frames later, as the clock is
            // held before the fight runs.
            Program.RunLine("110");
            Assert.Equal(placed, Cells());
            Program.RunLine("70");
            Assert.NotEqual(placed, Cells());
        }
        Program.RunLine("1 Space");
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnAdvanceDuringTheChangeShowsAndPlacesOnlyTheLatestStage()
    {
        World.Play("Tutorial");
        TutorialController tutorial = Tutorial();
        Program.RunLine("1 Space");
        Program.RunLine("30");
        // Space comes again thirty frames into the first change. Nothing is placed for 105 frames,
        // then only the nine-unit Archer fight appears, with its panel fully shown.
        Program.RunLine("1 Space");
        Program.RunLine("105");
        Assert.Equal(0, Soldiers());
        Program.RunLine("20");
        Assert.Equal(9, Soldiers());
        Assert.True(tutorial.soldierStatsPanel.activeSelf);
        Assert.Equal("Archer", tutorial.soldierNameText.text);
        Assert.True(tutorial.soldierStatsPanel.GetComponent<UnityEngine.UI.Image>().color.a > 0.95f);
        int[] placed = Cells();
        Program.RunLine("110");
        Assert.Equal(placed, Cells());
    }

    [Fact]
    public void EscapeLeavesTheTutorialAtAnyStage()
    {
        World.Play("Tutorial");
        Program.RunLine("1 Escape");
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
        World.Play("Tutorial");
        Program.RunLine("1 Space");
        // The second advance comes after 200 frames, so Escape is checked past stage zero as well.
        Program.RunLine("200 Space");
        Program.RunLine("1 Escape");
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
    }
}
