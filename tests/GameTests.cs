using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps the scene and the saved data in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job run from the start's scenes with the commands a player sends, then the rules the jobs rest on.
public class GameTests
{
    static readonly string[] WinFirstBoard = { "load HuaRong0", "click s", "click 16", "click G", "click 17" };

    public GameTests()
    {
        PlayerPrefs.DeleteAll();
    }

    // Runs the commands as the start does and returns what they printed.
    static string Play(params string[] commands)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        foreach (string command in commands)
        {
            Program.Run(command);
        }
        return output.ToString();
    }

    static string Board(params string[] rows)
    {
        return string.Join("\n", rows) + "\nsteps ";
    }

    static int Count(string text, string part)
    {
        return text.Split(part).Length - 1;
    }

    [Fact]
    public void StartScreenSendsANewPlayerToTheFirstBoardAndOthersToTheLevelSelect()
    {
        Play("load Login", "press Login EnterGame");
        Assert.StartsWith("== HuaRong0\n", Program.Show());
        GameData.SetLevel(1);
        Play("load Login", "press Login EnterGame");
        Assert.StartsWith("== Main\n", Program.Show());
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Play("load Login", "press Login ExitGame");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void LevelSelectOpensOnlyTheUnlockedLevels()
    {
        GameData.SetLevel(1);
        Play("load Main", "click 1");
        Assert.StartsWith("== Main\nlevel 0 Normal, level 1 Disabled\n", Program.Show());
        Play("click 0");
        Assert.StartsWith("== HuaRong0\n", Program.Show());
    }

    [Fact]
    public void BoardStartsWithItsCellsAndBlocksAndNoStepsMade()
    {
        GameData.SaveStep("HuaRong1", 80);
        Play("load HuaRong1");
        Assert.StartsWith("== HuaRong1\n" + Board("AGGB", "AGGB", "CHHD", "CstD", "u..v") + "0步, best 80步\n", Program.Show());
        Assert.NotNull(GameObject.Find("19"));
        Assert.Null(GameObject.Find("20"));
    }

    [Fact]
    public void TapMovesEachKindOfBlockToAFreeCellBesideIt()
    {
        string output = Play("load HuaRong0", "drag A 0 -1", "tap -60 -240", "tap -180 -240",
            "click H", "click 2", "click A", "click 3", "click G", "click 5");
        Assert.StartsWith("== HuaRong0\n" + Board(".HHA", ".GGA", ".GG.", "....", "s...") + "4步", Program.Show());
        // Each move, and each selection of a role under its threshold, plays the move sound.
        Assert.Equal(7, Count(output, "sound Move"));
    }

    [Fact]
    public void TapRefusesTakenDistantAndWrappingCells()
    {
        Play("load HuaRong0", "click s", "click 13", "click 19", "click H", "click 2", "click 3", "click 4",
            "click A", "click 12", "click 8", "click G", "click 11", "click s", "click 16", "click 15");
        Assert.StartsWith("== HuaRong0\n" + Board("..HH", "...A", ".GGA", ".GG.", "s...") + "3步", Program.Show());
        // The 2x2 block may not wrap past the left edge, nor past the right edge.
        Play("load HuaRong0", "click A", "click 15", "click 19", "click G", "click 8", "click 7", "click 11",
            "click 4", "click 6", "click 7", "click 8", "click 12");
        Assert.StartsWith("== HuaRong0\n" + Board("HH..", "..GG", "..GG", "...A", ".s.A") + "6步", Program.Show());
        // A block of 2 down in the top left corner, clicked at the end of the top row, reads no cell before the grid.
        Assert.DoesNotContain("error", Play("load HuaRong1", "click A", "click 3"));
    }

    [Fact]
    public void SwipeMovesEachKindOfBlockOneCellTheWayOfTheDrag()
    {
        GameData.SetControllType(1);
        Play("load HuaRong0", "click s", "click 18", "drag s -1 0", "drag H 1 0", "drag A 0 1", "drag G 0 1");
        Assert.StartsWith("== HuaRong0\n" + Board(".HHA", ".GGA", ".GG.", "....", "s...") + "4步", Program.Show());
    }

    [Fact]
    public void SwipeRefusesTakenCellsRowEdgesShortDragsAndTapMode()
    {
        Play("load HuaRong0", "drag s -1 0");
        GameData.SetControllType(1);
        Play("drag s 0 1", "drag A 0.1 0.19", "drag s -1 0", "drag s -1 0", "drag A 1 0");
        Assert.StartsWith("== HuaRong0\n" + Board("HH..", "...A", ".GGA", ".GG.", "s...") + "1步", Program.Show());
    }

    [Fact]
    public void WinningShowsThePanelSavesTheStepsAndUnlocksTheNextLevel()
    {
        Play(WinFirstBoard);
        Assert.Contains("shows Vectory", Program.Show());
        Assert.Equal(2, GameData.GetStep("HuaRong0"));
        // The goal block slides one cell out of the exit.
        Assert.Equal(-300, GameObject.Find("G").transform.localPosition.y);
        Play("press Vectory OnBack");
        Assert.StartsWith("== Main\nlevel 0 Normal, level 1 Normal\n", Program.Show());
    }

    [Theory]
    [InlineData(1, 3, 1, 3)]
    [InlineData(5, 0, 2, 2)]
    public void AWinKeepsTheBestStepsAndNeverLowersTheLevel(int best, int level, int savedBest, int savedLevel)
    {
        GameData.SaveStep("HuaRong0", best);
        GameData.SetLevel(level);
        Play(WinFirstBoard);
        Assert.Equal(savedBest, GameData.GetStep("HuaRong0"));
        Assert.Equal(savedLevel, GameData.GetLevel());
    }

    [Fact]
    public void ARoleSaysItsLineWhenSelectedOrMovedOftenEnough()
    {
        string output = Play("load HuaRong0", "click G", "click G");
        Assert.Equal(2, Count(output, "sound Move"));
        Assert.DoesNotContain("sound 曹操", output);
        Assert.Equal("sound 曹操", Play("click G").Split('\n')[0]);
        GameData.SetControllType(1);
        output = Play("drag H 1 0", "drag H -1 0", "drag H 1 0");
        Assert.Equal(1, Count(output, "sound 关羽"));
        Assert.Equal(2, Count(output, "sound Move"));
    }

    [Fact]
    public void SettingsShowAndSwitchTheControlType()
    {
        Play("load Main", "press Level OnSet");
        Assert.Contains("shows SystemSet 点击", Program.Show());
        Play("press SystemSet OnSwipe", "press SystemSet OnClose", "load HuaRong0", "drag s -1 0", "press HuaRong OnSet");
        Assert.Contains("shows SystemSet 滑动", Program.Show());
        Play("press SystemSet OnTap", "press SystemSet OnClose", "click s", "click 17");
        Assert.StartsWith("== HuaRong0\n" + Board("HH..", "...A", ".GGA", ".GG.", ".s..") + "2步", Program.Show());
        Assert.DoesNotContain("SystemSet", Program.Show());
    }

    [Fact]
    public void TheIntroDialogueStepsThroughItsLinesAndCloses()
    {
        Play("load HuaRong0");
        Assert.Contains("shows Dialogue 曹操被困，只有一条出路。", Program.Show());
        Play("click Dialogue");
        Assert.Contains("shows Dialogue 移开挡路的人，把曹操送到出口。", Program.Show());
        Play("click Dialogue");
        Assert.DoesNotContain("Dialogue", Program.Show());
    }

    [Fact]
    public void PuzzleTilesMoveOneStepAndTheWinShowsWhenAllAreHome()
    {
        PuzzleItem[] tiles = null;
        // Every start can be slid home: its tiles stand in an even order.
        for (int start = 0; start < 20; start++)
        {
            Play("load Puzzle");
            tiles = GameObject.all.Where(g => g.activeSelf).Select(g => g.GetComponent<PuzzleItem>()).Where(t => t != null).ToArray();
            int[] cells = tiles.OrderBy(t => t.selfCount).Select(t => t.position).ToArray();
            Assert.Equal(0, cells.Select((cell, i) => cells.Skip(i + 1).Count(later => later < cell)).Sum() % 2);
        }
        Assert.Equal(Enumerable.Range(0, 8), tiles.Select(t => t.position).OrderBy(p => p));
        // Every tile home but 5, which stands on the last cell.
        foreach (PuzzleItem tile in tiles)
        {
            int cell = tile.selfCount == 5 ? 8 : tile.selfCount;
            tile.SetPosition(cell);
            tile.transform.localPosition = GameObject.Find(cell.ToString()).transform.localPosition;
        }
        // Tile 6 may not wrap to the row above, nor tile 5 move onto tile 7 or to a distant cell.
        Play("tap -100 -100", "click 5", "tap 100 -100", "click 7", "click 2");
        Assert.DoesNotContain("shows Win", Program.Show());
        Play("tap 100 0");
        Assert.EndsWith("012\n345\n67.\nshows Win\n", Program.Show());
    }

    [Fact]
    public void ANewTouchClicksTheObjectUnderIt()
    {
        Play("load HuaRong0", "touch -60 -240", "touch -180 -240");
        Assert.StartsWith("== HuaRong0\n" + Board("HH..", "...A", ".GGA", ".GG.", "s...") + "1步", Program.Show());
        // A click held over frames and a touch each select the role once, short of its line.
        Assert.DoesNotContain("sound 曹操", Play("tap 0 -60", "touch 0 -60"));
    }
}
