/*
 * Plays Scene2minigame1, a block-fitting game on a TetrisGrid of 4 rows and 3 columns. A
 * TetrisPool panel feeds the grid by offering parts. The hard test drags parts onto cells, and the
 * easy test taps them into place and waits for the help outline. The last test fills chosen cells
 * itself and checks how the grid reads its free place and which parts it offers. Signature reaches
 * the grid's private GetFreePlaceSignature by reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Scene2minigame1 and its grid, on the example's 4 × 3 grid.</summary>
public class TetrisTests
{
    private static TetrisGrid Grid => Host.Find("Grid").GetComponent<TetrisGrid>();

    private static TetrisPool Pool => Host.Find("Pool").GetComponent<TetrisPool>();

    /// <summary>
    /// The SubType of each part on the panel, space-separated and in panel order.
    /// </summary>
    private static string Offered => string.Join(" ", Pool.PartsOnPanel.Select(part => part.SubType));

    /// <summary>
    /// Only error lines traced before the IceHill load count.
    /// </summary>
    private static bool CleanUntilIceHill =>
        !Trace.Lines.TakeWhile(line => !line.Contains("scene loaded IceHill")).Any(line => line.Contains("error:"));

    [Fact]
    public void HardGameDragsPartsOntoTheGridAndReachesIceHill()
    {
        // Dropping the Cube at (7, 4), off the grid, sends it back to its StartPosition and fills
        // no cell, so all 12 stay empty.
        Play.Scene("Scene2minigame1", "hard", "wait 4\ndrag Cube 7,4\nwait 2");
        TetrisPart cube = Host.Find("Cube").GetComponent<TetrisPart>();
        Assert.True(cube.transform.position == cube.StartPosition);
        Assert.Equal(12, Grid.GetEmptyCells().Count);

        // Horiz6HorLeft_90deg dropped on Cell_2_0 covers four cells, leaving 12 - 4 = 8. The panel
        // is then refilled with the three parts named below.
        Host.Run("drag Horiz6HorLeft_90deg Cell_2_0\nwait 2");
        Assert.Equal(8, Grid.GetEmptyCells().Count);
        Assert.Equal("Vert6HorLeft_0deg Cube Angle3_0deg", Offered);

        int collected = 0;
        // Subscribed before the last two parts go in, the handler counts the grid's collect
        // events. Filling the grid must raise exactly one.
        Grid.OnTetrisCollect += () => collected++;
        Host.Run("drag Vert6HorLeft_0deg Cell_0_2\nwait 2\ndrag Cube Cell_0_0\nwait 5");
        Assert.Equal(1, collected);
        Assert.True(Play.Traced("hp-12") && Play.Traced("hp-13") && Play.Traced("hp-16") && Play.Traced("anim Hippo trigger climb"));
        Assert.True(Play.Traced("scene loaded IceHill"));
        Assert.Equal(1, Play.Level());
        Assert.True(CleanUntilIceHill);
    }

    [Fact]
    public void EasyGameTapsPartsToTheirPlacesAndShowsHelpWhenIdle()
    {
        // In easy mode a tap sends the part to its place, leaving the same 8 empty cells as in the
        // hard test.
        Play.Scene("Scene2minigame1", "easy", "wait 4\ntap Horiz6HorLeft_90deg\nwait 2");
        Assert.Equal(8, Grid.GetEmptyCells().Count);
        GameObject help = Host.Find("Help_Vert6HorLeft_0deg");
        Assert.False(help.activeSelf);
        // After 11 s without input, the help for the next part shows at its target, Cell_0_2.
        Host.Command("wait 11");
        Assert.True(help.activeSelf);
        Assert.True(help.transform.position == Host.Find("Cell_0_2").transform.position);

        Host.Run("tap Vert6HorLeft_0deg\nwait 2\ntap Cube\nwait 5");
        Assert.False(help.activeSelf);
        Assert.True(Play.Traced("hp-91") && Play.Traced("hp-16"));
        Assert.True(Play.Traced("scene loaded IceHill"));
        Assert.Equal(1, Play.Level());
        Assert.True(CleanUntilIceHill);
    }

    [Fact]
    public void NoAgeChosenBriefsAndRunsWithoutError()
    {
        Play.SceneWithoutAge("Scene2minigame1", "wait 3");
        Assert.False(Play.Traced("error:"));
    }

    [Fact]
    public void EachCornerReadsItsFreePlaceAndOffersPartsThatFitThere()
    {
        Play.Scene("Scene2minigame1", "hard", "wait 2");
        // Corners in turn: right bottom, left top, left bottom. Cells outside the grid are not free.
        Check(new[] { (3, 0), (3, 1) }, "111/001", "11/11/01", "Horiz6HorLeft_270deg Vert6HorRight_180deg Vert6Trigent_180deg");
        Check(new[] { (0, 0) }, "110/110", "11/11/11", "Vert6HorLeft_180deg Cube Angle3_0deg");
        // Filled cells stay filled between calls. Each corner is read with the earlier corners
        // already taken, and the last call adds no cells.
        Check(new (int, int)[0], "100/100", "10/10/10", "SimpleCell Vert3Line");
    }

    /// <summary>
    /// Fills the cells and asks for the next offer as a placed part does; checks the free place's
    /// Horiz6 and Vert6 signatures, the offer, and that each offered part fits where a tap sends it.
    /// </summary>
    private static void Check((int row, int column)[] filled, string horiz6, string vert6, string offered)
    {
        foreach ((int row, int column) in filled)
        {
            // Marks the cells filled directly, without placing a part.
            Grid.Grid[row, column].SetCellState(GridCellState.Filled);
        }
        Pool.ClearPartsPanel(0.3f, Grid.GetTetrisPart);
        // The 1.5 s wait lets the panel clear and refill before it is read.
        Host.Command("wait 1.5");
        Assert.Equal(horiz6, Signature(PartType.Horiz6, 3));
        Assert.Equal(vert6, Signature(PartType.Vert6, 2));
        Assert.Equal(offered, Offered);
        foreach (TetrisPart part in Pool.PartsOnPanel)
        {
            // The shift is how far a tap would move the part, from where it stands to the position
            // that puts it on the grid's target. Every part point moved by that shift must land on
            // the position of an empty cell.
            Vector3 shift = part.GetPartPosForPoint(Grid.GetTargetForTouchedPart(part)) - part.transform.position;
            Assert.All(part.PartPoints, point => Assert.Contains(Grid.GetEmptyCells(), cell => cell.CellTransform.position == point.position + shift));
        }
    }

    private static string Signature(PartType type, int width)
    {
        // The method is private, so it is reached by reflection. It returns a List<bool> with true
        // for free.
        var cells = (System.Collections.Generic.List<bool>)typeof(TetrisGrid).GetMethod("GetFreePlaceSignature", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Grid, new object[] { type });
        string text = string.Concat(cells.Select(free => free ? '1' : '0'));
        // For example, flags true,true,true,false,false,true with width 3 give '111' and '001',
        // joined as '111/001'.
        return string.Join("/", Enumerable.Range(0, text.Length / width).Select(row => text.Substring(row * width, width)));
    }
}
