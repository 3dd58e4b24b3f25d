// Tools: the components that a menu button, the editor's context menu or the game around them
// calls: game mode, null-check timing, sprite order tool, grid and part editor helpers, fun elements.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ToolsBuilder
{
    [Scene("Tools")]
    public static void Create()
    {
        Build.Camera();
        Build.Go("GameMode").Add<GameModeController>();
        Build.Go("NullTest").Add<NullTest>();

        // Orders 2, 4 and 6 under the tool: its range is 2..6. The ignored shadow (order 0) is a
        // grandchild under a group with no sprite, so the range meets it first and a shift reaches
        // it only through the group.
        GameObject sprites = Build.Go("Sprites", -6, 2);
        Build.Sprite(Build.Go("Body", -6, 2, sprites.transform), 1, 1, 2);
        GameObject head = Build.Go("Head", -6, 3, sprites.transform);
        Build.Sprite(head, 1, 1, 4);
        Build.Sprite(Build.Go("Eye", -6, 3, head.transform), 0.2f, 0.2f, 6);
        GameObject shadow = Build.Go("Shadow", -6, 1, Build.Go("Ground", -6, 1, sprites.transform).transform);
        Build.Sprite(shadow);
        sprites.Add<SpriteOrderAndLayerController>(("_ignoredParts", new List<Transform> { shadow.transform }));

        // A cell prefab for CreateCellPoints, and a 2×2 grid cell whose points find their neighbours.
        GameObject prefabs = Build.Go("Prefabs");
        prefabs.SetActive(false);
        GameObject cell = Build.Go("Cell", -7, -4, prefabs.transform);
        Build.Sprite(cell);
        cell.Add<CellPoint>();
        Build.Go("CellMaker").Add<CellPoint>(("cellPointsColumns", 2), ("cellPointsLines", 3), ("parentName", "Grid"), ("cellPrefab", cell));
        GameObject gridCell = Build.Go("GridCell", 4.5f, -2.5f);
        List<CellPoint> points = Build.Points("Cell", gridCell.transform, 4, -2, 5, -2, 4, -3, 5, -3)
            .Select(p => { Build.Sprite(p.gameObject); return p.gameObject.Add<CellPoint>(); }).ToList();
        points.ForEach(p => p._allCells = points);
        gridCell.Add<TetrisGridCell>(("_cellPoints", new List<CellPoint>()));

        // An angle part of three points, its own 1-unit sprite and the new sprite that printDif compares.
        GameObject part = Build.Go("Part", 0, -3);
        Build.Sprite(part);
        Build.Points("P", part.transform, -1, -3, 0, -3, 0, -2).ToList().ForEach(p => Build.Sprite(p.gameObject));
        GameObject partSprite = Build.Go("PartSprite", 2, -3);
        part.Add<TetrisPart>().newPartSprite = Build.Sprite(partSprite, 4, 2);

        // The train: two riders in it, one outside; and a pipe to collect.
        PlayerController[] riders = new[] { "Rider1:2", "Rider2:0.5", "Rider3:1" }.Select((r, i) =>
        {
            GameObject rider = Build.Go(r.Split(':')[0], 3 + 1.5f * i, 2);
            Animator animator = Build.Animator(rider, "Idle:1", "Dudka:" + r.Split(':')[1]);
            return rider.Add<PlayerController>(("amIInTrain", i < 2), ("animPlayer", animator));
        }).ToArray();
        Build.Go("Game").Add<GameController>(("list_TrainPlayers", riders.ToList()));
        Build.Go("FunElements").Add<FunElementsGlobalController>();
        Build.Go("Pipe", 0, 3).Add<FunElement>(("currentFunElementType", FunElementType.Dudka));
    }
}
