// Scene2minigame1: the tetris minigame. The panel on the left offers parts that fit the grid's next
// free place; a full grid sends the hippo up the hill and IceHill loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scene2minigame1Builder
{
    private const int Rows = 4, Columns = 3;

    // Each subtype's cells in PartSubType order, rows from the top: what its signature reads.
    private static readonly string[] Shapes =
    {
        "1", "111", "1/1/1", "11/11",
        "10/10/11", "111/100", "11/01/01", "001/111",
        "01/01/11", "100/111", "11/10/10", "111/001",
        "10/11/01", "011/110", "01/11/10", "110/011",
        "111/010", "010/111", "10/11/10", "01/11/01",
        "10/11", "11/10", "11/01", "01/11"
    };

    [Scene("Scene2minigame1")]
    public static void Create()
    {
        Build.Camera();
        TetrisPool pool = Build.Go("Pool").Add<TetrisPool>();
        GameObject gridGo = Build.Go("Grid");
        TetrisGrid grid = gridGo.Add<TetrisGrid>(("_pool", pool));
        var cells = new List<CellPoint>();
        for (int row = 0; row < Rows; row++)
        {
            for (int column = 0; column < Columns; column++)
            {
                GameObject cell = Build.Go("Cell_" + row + "_" + column, column - 1, 1.5f - row, gridGo.transform);
                Build.Sprite(cell);
                cell.Add<TetrisGridCell>();
                cells.Add(cell.Add<CellPoint>(("_allCells", cells)));
            }
        }
        cells.ForEach(cell => cell.FindNearestCells());

        Transform parts = Build.Go("Parts").transform, help = Build.Go("HelpParts").transform;
        foreach (PartSubType subType in Enum.GetValues<PartSubType>())
        {
            // Enough copies to fill the grid with this shape alone. They are parented newest first:
            // the pool offers its first child, so the offered copy is older than the placed ones and
            // its subtype's name finds it (the host takes the first active object made).
            int copies = Rows * Columns / Shapes[(int)subType].Count(ch => ch == '1');
            foreach (GameObject copy in Enumerable.Range(0, copies).Select(i => Part(subType.ToString(), subType, grid, pool)).Reverse().ToList())
            {
                copy.transform.SetParent(parts);
            }
            Part("Help_" + subType, subType, grid, pool).transform.SetParent(help);
        }

        Transform moving = Build.Go("MovingParticles").transform, success = Build.Go("SuccessParticles").transform;
        for (int i = 0; i < 80; i++)
        {
            ParticleSystem particle = Build.Go("Particle", 0, 0, i % 2 == 0 ? moving : success).Add<ParticleSystem>();
            particle.duration = 0.5f;
            particle.loop = false;
            particle.gameObject.SetActive(false);
        }

        GameObject panel = Build.Go("PartsPanel", -6, 0, Build.Go("PanelHolder", -6, 0).transform);
        Build.Sprite(panel, 4, 10);
        // PanelPoint1-3 hold three parts, 4 and 5 (top and bottom middle) two, 2 alone one.
        Transform[] points = Build.Points("PanelPoint", panel.transform, -6, 3.3f, -6, 0, -6, -3.3f, -6, 1.65f, -6, -1.65f);
        pool.gameObject.Add<TetrisPool>(("_tetPartPoolParent", parts), ("_helpPartsParent", help), ("_movingParticlesPoolParent", moving),
            ("_successParticlesPoolParent", success), ("_panelPoint1", points[0]), ("_panelPoint2", points[1]), ("_panelPoint3", points[2]),
            ("_topMidPanelPoint", points[3]), ("_botMidPanelPoint", points[4]), ("_partToStartSpeed", 10f), ("_partToTargetSpeed", 10f));

        Animator hippo = Build.Animator(Build.Go("Hippo", 6, -2), "ice_cube:2");
        Build.Go("Controller").Add<Scene2Controller>(("_tPool", pool), ("_tGrid", grid), ("_hAnimator", hippo), ("_partsPanel", panel));
    }

    /// <summary>
    /// An inactive part at the origin. Its root sits on point 0, the first cell read row by row (as
    /// the editor's SetPivotToPoint leaves it); child 0 is the box's sprite at its centre, and the
    /// points, one cell apart like the grid, are its children. A single cell is its own point.
    /// </summary>
    private static GameObject Part(string name, PartSubType subType, TetrisGrid grid, TetrisPool pool)
    {
        string[] rows = Shapes[(int)subType].Split('/');
        List<bool> signature = rows.SelectMany(row => row.Select(ch => ch == '1')).ToList();
        int width = rows[0].Length, height = rows.Length, first = signature.IndexOf(true);
        var centre = new Vector2((width - 1) / 2f - first % width, first / width - (height - 1) / 2f);

        GameObject part = Build.Go(name);
        part.tag = "item";
        part.Add<TetrisPart>(("_grid", grid), ("_pool", pool), ("_signature", signature), ("_partSubType", subType),
            ("_type", Enum.GetValues<PartType>().Single(type => subType.ToString().Contains(type.ToString()))));
        BoxCollider2D collider = part.Add<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.offset = centre;
        collider.enabled = false;
        GameObject sprite = Build.Go("Sprite", centre.x, centre.y, part.transform);
        Build.Sprite(sprite, width, height, 12);
        if (signature.Count == 1)
        {
            Build.Sprite(part, 1, 1, 12);
        }
        for (int i = 0; i < signature.Count; i++)
        {
            if (signature[i] && signature.Count > 1)
            {
                Build.Sprite(Build.Go("Point" + i, i % width - first % width, first / width - i / width, sprite.transform));
            }
        }
        part.SetActive(false);
        return part;
    }
}
