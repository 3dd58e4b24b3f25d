/*
 * Plays the Tools scene and checks one helper per test. The helpers are the age category written
 * by GameModeController, SpriteOrderAndLayerController spreading sorting orders, and CellPoint and
 * TetrisGridCell building a grid. They also include the TetrisPart editor helpers, the fun element
 * controller and its worker, RandomList, MultiKeyDictionary, the transform and animator
 * extensions, and PrototypeHelpers. Tools empties the static list of collected fun elements before
 * loading the scene, so no element carries over from an earlier test.
 */
using System.Linq;
using DG.Tweening;
using Extensions;
using OBTAVEL_Prototype;
using UnityEngine;
using Xunit;

public class ToolsTests
{
    private static readonly string[] Parts = { "Body", "Head", "Eye", "Shadow" };

    private static void Tools(string script = "")
    {
        FunElementsGlobalController.list_CollectedFunElements.Clear();
        Play.Scene("Tools", "hard", script);
    }

    private static T Get<T>(string name) => Host.Find(name).GetComponent<T>();

    /// <summary>
    /// Sorting orders of Body, Head, Eye and Shadow, in that order.
    /// </summary>
    private static int[] Orders() => Parts.Select(p => Get<SpriteRenderer>(p).sortingOrder).ToArray();

    /// <summary>
    /// For each line with 'trigger Dudka', takes the third word from the end. For example, 'anim
    /// Rider2 trigger Dudka' reversed gives Dudka, trigger, Rider2, so after skipping two it yields
    /// Rider2.
    /// </summary>
    private static string[] Acts() => Trace.Lines.Where(l => l.Contains("trigger Dudka")).Select(l => l.Split(' ').Reverse().Skip(2).First()).ToArray();

    private static Vector3 Pos(string name) => Host.Find(name).transform.position;

    [Fact]
    public void GameModeWritesAgeAndNullTestLogsBothTimings()
    {
        Tools("call GameMode GameModeController.SetEasyMode");
        // Easy writes 2 to age_category, and hard writes 5.
        Assert.Equal(2, PlayerPrefs.GetInt("age_category"));
        Host.Command("call GameMode GameModeController.SetHardMode");
        Assert.Equal(5, PlayerPrefs.GetInt("age_category"));
        // Both ways of null-checking gameObject are timed, and each traces a finished line.
        Assert.True(Play.Traced("!ReferenceEquals(gameObject, null) finished:") && Play.Traced("gameObject != null finished:"));
    }

    [Fact]
    public void SpriteOrderToolShiftsAllButIgnoredParts()
    {
        Tools();
        SpriteOrderAndLayerController tool = Get<SpriteOrderAndLayerController>("Sprites");
        // The tool reads its range 2 to 6 from the parts. Shadow stays at 0 in every check below,
        // so it is the ignored part.
        Assert.Equal((2, 6), (tool.minSpriteOrder, tool.maxSpriteOrder));
        Host.Command("call Sprites SpriteOrderAndLayerController.minSpriteOrder 10");
        // A min of 10 shifts every order by 8, so 2, 4, 6 become 10, 12, 14 with the gaps kept.
        Assert.Equal(new[] { 10, 12, 14, 0 }, Orders());
        Host.Command("call Sprites SpriteOrderAndLayerController.maxSpriteOrder 20");
        // A max of 20 shifts by 6 from 14, giving 16, 18, 20.
        Assert.Equal(new[] { 16, 18, 20, 0 }, Orders());
        Host.Command("call Sprites SpriteOrderAndLayerController.layer 2");
        Assert.Equal(new[] { 24, 26, 28, 0 }, Orders());
        // After layer 2 the orders are 24 to 28, and the tool's min and max follow them.
        Assert.Equal((24, 28), (tool.minSpriteOrder, tool.maxSpriteOrder));
        Host.Command("call Sprites SpriteOrderAndLayerController.editorLayer 3");
        // editorLayer sets the sorting layer ID of the same three parts, not their order.
        Assert.Equal(new[] { 3, 3, 3, 0 }, Parts.Select(p => Get<SpriteRenderer>(p).sortingLayerID));
    }

    [Fact]
    public void CellHelpersBuildLinkAndFillTheGrid()
    {
        Tools("call CellMaker CellPoint.CreateCellPoints\ncall Cell1 CellPoint.FindNearestCells\ncall Cell4 CellPoint.FindNearestCells\n"
            + "call GridCell TetrisGridCell.FillCellArray\ncall GridCell TetrisGridCell.FillCellArray\ncall GridCell TetrisGridCell._cellGrid");
        // Six points are created under Grid, and Grid_point_1_2 sits at (-5, -3, 0).
        Assert.Equal(6, Host.Find("Grid").transform.childCount);
        Assert.Equal(new Vector3(-5, -3, 0), Pos("Grid_point_1_2"));
        CellPoint c1 = Get<CellPoint>("Cell1"), c4 = Get<CellPoint>("Cell4");
        // Neighbours are listed as up, down, left, right, with null where there is none. Cell1 has
        // Cell3 below and Cell2 to the right. Cell4 has Cell2 above and Cell3 to the left.
        Assert.Equal(new[] { null, "Cell3", null, "Cell2" }, new[] { c1.UpperCell, c1.LowerCell, c1.LeftCell, c1.RightCell }.Select(c => c?.name));
        Assert.Equal(new[] { "Cell2", null, "Cell3", null }, new[] { c4.UpperCell, c4.LowerCell, c4.LeftCell, c4.RightCell }.Select(c => c?.name));
        // A second fill reads the same four points again.
        Assert.True(Play.Traced("GridCell TetrisGridCell._cellGrid = [Cell1, Cell2, Cell3, Cell4]"));
        Assert.False(Play.Traced("command failed"));
    }

    [Fact]
    public void PartEditorHelpersCentrePivotSpriteAndCollider()
    {
        Tools("call Part TetrisPart.SetPivot\ncall Part TetrisPart.SetNewSpritePivot\ncall Part TetrisPart.AddCollider");
        // After SetPivot, Part sits at (-0.5, -2.5) while P1 keeps (-1, -3). SetNewSpritePivot
        // puts PartSprite on the same centre.
        Assert.Equal((new Vector3(-0.5f, -2.5f, 0), new Vector3(-1, -3, 0)), (Pos("Part"), Pos("P1")));
        Assert.Equal(new Vector3(-0.5f, -2.5f, 0), Pos("PartSprite"));
        Host.Run("call Part TetrisPart.SetPivotToPoint\ncall Part TetrisPart.GetPixelPerUnitDifference");
        BoxCollider2D box = Get<BoxCollider2D>("Part");
        // AddCollider made a 2 by 2 box offset by half a unit on each axis.
        Assert.Equal((new Vector2(2, 2), new Vector2(0.5f, 0.5f)), (box.size, box.offset));
        // SetPivotToPoint moves Part onto (-1, -3), where P1 was, and P3 then reads (0, -2, 0).
        Assert.Equal((new Vector3(-1, -3, 0), new Vector3(0, -2, 0)), (Pos("Part"), Pos("P3")));
        // GetPixelPerUnitDifference's line is the last traced and ends with 0.5.
        Assert.EndsWith("] 0.5", Trace.Lines.Last());
    }

    [Fact]
    public void CollectedFunElementIsActedOutThenReplayed()
    {
        Tools("seed 1\ncall FunElements FunElementsGlobalController.CollectNewFunElement Pipe\nwait 2");
        // With seed 1, collecting Pipe makes Rider2 and then Rider1 act out Dudka within 2 s, each
        // with a dudka sound.
        Assert.Equal(new[] { "Rider2", "Rider1" }, Acts());
        Assert.Equal(2, Trace.Lines.Count(l => l.Contains("audio start dudka")));
        Host.Command("wait 5");
        // Five seconds on there are six scream sounds and still only two acts. One more second
        // starts the replay with Rider2.
        Assert.Equal(6, Trace.Lines.Count(l => l.Contains("audio start scream")));
        Assert.Equal(2, Acts().Length);
        Host.Command("wait 1");
        Assert.Equal(new[] { "Rider2", "Rider1", "Rider2" }, Acts());
    }

    [Fact]
    public void FunWorkerWaitsForElementsAndPlayWaitsForPause()
    {
        Tools("call FunElements FunElementsGlobalController.Start_FunElementsWorker\nwait 5.5");
        // A worker started with nothing collected traces 'no fun elements' within 5.5 s.
        Assert.True(Play.Traced("no fun elements"));
        Host.Run("call Game GameController.currentGameState pause\ncall FunElements FunElementsGlobalController.CollectNewFunElement Pipe\nwait 3");
        // While currentGameState is pause, a collected element is not acted even after 3 s.
        Assert.Empty(Acts());
        Host.Run("call Game GameController.currentGameState play\nwait 0.1");
        // 0.1 s after the state returns to play, Rider2 acts.
        Assert.Equal(new[] { "Rider2" }, Acts());
    }

    [Fact]
    public void RandomListUsesUpEachRoundAndNeverRepeatsInARow()
    {
        // Random here is UnityEngine.Random, since System is not imported. The fixed seed makes
        // the 60 draws repeatable.
        Random.InitState(7);
        RandomList<int> list = new RandomList<int>(new[] { 1, 2, 3 });
        int[] got = Enumerable.Range(0, 60).Select(_ => list.Get()).ToArray();
        // 60 draws make 20 rounds of 3. Each round, sorted, must be 1, 2, 3, so every value is
        // used once per round.
        Assert.All(got.Chunk(3), round => Assert.Equal(new[] { 1, 2, 3 }, round.OrderBy(x => x)));
        // No two neighbouring draws may be equal, including across a round boundary such as draws
        // 3 and 4.
        Assert.All(Enumerable.Range(1, 59), i => Assert.NotEqual(got[i - 1], got[i]));
    }

    [Fact]
    public void MultiKeyDictionaryAddsOnlyWhenIndexed()
    {
        MultiKeyDictionary<string, int, string> map = new MultiKeyDictionary<string, int, string>();
        map["a"][1] = "x";
        Assert.True(map.ContainsKey("a", 1));
        Assert.False(map.ContainsKey("a", 2) || map.ContainsKey("b", 1));
        // ContainsKey for 'a', 2 and for 'b', 1 added nothing, so 'a' is the only outer key.
        Assert.Single(map);
        // Reading map["c"] creates an empty inner map for 'c', so the outer count rises to 2.
        Assert.Empty(map["c"]);
        Assert.Equal(2, map.Count);
    }

    [Fact]
    public void TransformAndAnimatorHelpers()
    {
        Tools();
        // Rider1's Dudka clip is 2 s long, and Run gives 0.
        Assert.Equal((2f, 0f), (Get<Animator>("Rider1").GetClipLength("Dudka"), Get<Animator>("Rider1").GetClipLength("Run")));
        Tween fade = Host.Find("Head").transform.FadeRecursively(0.5f, 1, 0);
        // The fade from Head covers Head and Eye but not Body, and sets them to alpha 0 at once.
        Assert.Equal(new[] { 1f, 0f, 0f }, Parts.Take(3).Select(p => Get<SpriteRenderer>(p).color.a));
        Host.Command("wait 1.1");
        // After 1.1 s the 1 s fade has brought Head and Eye to 0.5 and the tween is no longer
        // active.
        Assert.Equal(new[] { 1f, 0.5f, 0.5f }, Parts.Take(3).Select(p => Get<SpriteRenderer>(p).color.a));
        Assert.False(fade.IsActive());

        // A throw to a point below and to the right reaches its x.
        Transform thrown = Host.Find("Pipe").transform;
        // The motion runs as a coroutine on the Game object, and after 2 s x must be within 0.2 of
        // 4.
        Get<GameController>("Game").StartCoroutine(thrown.ProjectileMotion(new Vector2(4, 1), Vector2.zero, false, null));
        Host.Command("wait 2");
        Assert.InRange(thrown.position.x, 3.8f, 4.2f);

        Transform root = new GameObject("Root").transform, early = Child("Early", root);
        Child("Deep target", early);
        Child("Target", root);
        Assert.Equal("Target", root.FindByNamePartInChildren("Target").name);
        // 'Deep' finds the grandchild under Early, so the search goes below direct children. A
        // name part that no child has gives null.
        Assert.Equal("Deep target", root.FindByNamePartInChildren("Deep").name);
        Assert.Null(root.FindByNamePartInChildren("Missing"));
    }

    /// <summary>
    /// Builds a child object at (0, 0) under the given parent.
    /// </summary>
    private static Transform Child(string name, Transform parent) => Build.Go(name, 0, 0, parent).transform;

    [Fact]
    public void PrototypeHelpersReadSettingsAndScene()
    {
        Tools();
        Assert.True(PrototypeHelpers.SoundEnabled() && PrototypeHelpers.MusicEnabled() && PrototypeHelpers.VibrationEnabled());
        Assert.Equal((1f, 1f), (PrototypeHelpers.SoundVolume(), PrototypeHelpers.MusicVolume()));
        PlayerPrefs.SetInt("music_enabled", 0);
        // The settings are read from PlayerPrefs on each call, so setting music_enabled to 0 shows
        // at once.
        Assert.False(PrototypeHelpers.MusicEnabled() || PrototypeHelpers.VibrationEnabled());
        Assert.Equal(Scenes.Tools, PrototypeHelpers.GetCurrentScene());
        Object.Destroy(SceneLoader.Instance);
        Engine.Step();
        Assert.False(SceneLoader.Instance);
        // After SceneLoader.Instance is destroyed and the engine steps, Instance tests false.
        // GetCurrentScene still reports Tools, so it doesn't need that instance.
        Assert.Equal(Scenes.Tools, PrototypeHelpers.GetCurrentScene());
    }
}
