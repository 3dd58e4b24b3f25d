// SleighRun: the sleigh run down the ice hill (IceHillController). The slope goes along +z toward
// the viewer; the sleigh rides at z 3.35 and is steered in x (-7.93 … 6.44) with the held touch.
// Obstacles come up from z -20 in three lanes (x -5.5, -1.5, 2.5); the sleigh covers x ± 1.2.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class SleighRunBuilder
{
    [Scene("SleighRun")]
    public static void Create()
    {
        Build.Camera();
        Build.Camera("GUI Camera", main: false);

        GameObject gate = Build.Go("Gate", 0, 1);
        Build.Animator(gate, "open_gate:1.5");
        Build.Points("GatePart", gate.transform, -1, 1, 1, 1).ToList().ForEach(part => Build.Sprite(part.gameObject, 2, 3, 5));
        GameObject castle = Build.Go("Castle", 0, 3);
        Build.Sprite(castle, 6, 4);

        GameObject sleigh = Build.Go("Sleigh", 0, 0.5f);
        Build.Sprite(sleigh, 2.4f, 1.2f, 10);
        Build.Animator(sleigh);
        Build.Go("leftEdge", -1.2f, 0.5f, sleigh.transform);
        Build.Go("rightEdge", 1.2f, 0.5f, sleigh.transform);
        sleigh.transform.position = new Vector3(0, 0.5f, 8);

        // Stripes 10 long; each one's child marks its back end, where a stripe past the end goes next.
        Transform stripes = Build.Go("SnowStripes", 0, -2).transform;
        Transform[] stripe = Build.Points("Stripe", stripes, 0, -2, 0, -2, 0, -2, 0, -2);
        for (int i = 0; i < stripe.Length; i++)
        {
            Build.Go("back", 0, -2, stripe[i]).transform.localPosition = new Vector3(0, 0, -10);
            stripe[i].position = new Vector3(0, -2, 25 - 10 * i);
        }

        GameObject bar = Build.Go("PathBar", 0, 4.5f);
        bar.transform.localScale = Vector3.zero;
        GameObject filler = Build.Go("ProgressFiller", 0, 4.5f, bar.transform);
        filler.Add<Image>().fillAmount = 0;
        GameObject item = Build.Go("SleighItem", -4.35f, 4.5f);
        GameObject finish = Build.Go("FinishFlag", 0, -1.32f);
        finish.transform.position = new Vector3(0, -1.32f, -20);

        Build.Go("IceHill").Add<IceHillController>(("_sleigh", sleigh.transform), ("_progressFiller", filler.transform),
            ("_firstWave", stripe[3]), ("_gate", gate.transform), ("_finishItem", finish.transform), ("_sleighItem", item.transform),
            ("_pathBar", bar.transform), ("_castle", castle.transform), ("_snowStripesHolder", stripes));

        GameObject obstacles = Build.Go("Obstacles");
        List<Transform> pool = Build.Points("Obstacle", obstacles.transform, 0, 0, 0, 0, 0, 0, 0, 0).ToList();
        pool.ForEach(obstacle => obstacle.gameObject.SetActive(false));
        List<Transform> spawns = Build.Points("ObstacleSpawn", obstacles.transform, -5.5f, -1.32f, -1.5f, -1.32f, 2.5f, -1.32f).ToList();
        spawns.ForEach(point => point.position += new Vector3(0, 0, -20));
        obstacles.Add<ObstaclesGenerator>(("_obstaclesPool", pool), ("_spawnPoints", spawns));
    }
}
