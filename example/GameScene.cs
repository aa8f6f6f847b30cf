/*
 * Build creates a LineManager, a set of inactive prefabs, the ball and a grid of lines, then fills
 * their private serialized fields through Set, which looks each field up by name with reflection.
 * The prefabs come first because every line is handed the same obstacle list and dummy components,
 * and the LineManager gets the line list only once all lines exist. Nothing is laid out here: the
 * stage takes shape when the first Engine.Frame runs LineManager.Start. The static helpers below
 * make, size and animate the objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part of loading the game scene: builds the objects that it holds and sets their
/// serialized fields as the scene would. Art is blank placeholder sprites, named for what they show.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Horizontal spacing of the three lanes, which sit at x = -150, 0 and 150.
    /// </summary>
    public const float cLaneWidth = 150f;
    public const float cRowHeight = 120f;

    public LineManager lineManager;
    public Ball ball;
    public FirstButton[] buttons = new FirstButton[3];
    public GameObject banner;

    /// <summary>
    /// One controller serves every Animator; Engine.Frame only checks that it is not null before
    /// advancing an Animator's time.
    /// </summary>
    static readonly RuntimeAnimatorController controller = new RuntimeAnimatorController();

    public static GameScene Build(int rows = 5)
    {
        var scene = new GameScene();
        Transform board = new GameObject("Board").transform;
        LineManager lineManager = scene.lineManager = new GameObject("LineManager").AddComponent<LineManager>();

        // Prefabs, kept inactive: the obstacles in Line.Type order from Small; Large covers two lanes.
        var obstacles = new List<GameObject>();
        for (Line.Type t = Line.Type.Small; t <= Line.Type.Assault; t++)
        {
            // A Large obstacle is shifted by half a lane, 75, so it sits between two lanes; the
            // others sit at their line's centre.
            GameObject obstacle = Make(t + " Obstacle", null, t == Line.Type.Large ? cLaneWidth / 2 : 0, 0, false);
            GameOverObject over = obstacle.AddComponent<GameOverObject>();
            Set(over, "lineManager", lineManager);
            over.image = obstacle.AddComponent<Image>();
            over.image.sprite = new Sprite { name = t + " obstacle" };
            // Widths: Large 200, Medium 80, every other type 40.
            over.bc = Box(obstacle, t == Line.Type.Large ? 200 : t == Line.Type.Medium ? 80 : 40);
            if (t == Line.Type.Dizzy)
            {
                Animated(obstacle);
            }
            obstacles.Add(obstacle);
        }
        GameObject ellipseDummy = Make("Ellipse Dummy", null, 0, 0, false);
        Animated(ellipseDummy);
        ellipseDummy.AddComponent<EllipseDummy>().ellipseDummyChild = Make("Ellipse Dummy Child", ellipseDummy.transform, 0, 0);
        GameObject upDownDummy = Make("UpDown Dummy", null, 0, 0, false);
        Animated(upDownDummy);
        upDownDummy.AddComponent<UpDownDummy>().upDownDummyChild = Make("UpDown Dummy Child", upDownDummy.transform, 0, 0);

        // The ball stands below the first row.
        Ball ball = scene.ball = Make("Ball", board, 0, -240 - cRowHeight).AddComponent<Ball>();
        // Engine.Frame tests box overlaps only from objects with a Rigidbody, and the ball is the
        // only one given here, so it alone receives OnTriggerEnter.
        ball.rigidBody = ball.gameObject.AddComponent<Rigidbody>();
        ball.lineManager = lineManager;
        ball.ps = Make("Particle", ball.transform, 0, 0).AddComponent<ParticleSystem>();
        Box(ball.gameObject, 40);
        Animate(ball.gameObject.AddComponent<ImageChange>(), "ball");

        Enemy enemy = Make("Enemy", null, 0, 0, false).AddComponent<Enemy>();
        Set(enemy, "ball", ball);
        Set(enemy, "image", enemy.gameObject.AddComponent<Image>());
        Set(enemy, "warningImage", new Sprite { name = "warning" });
        // Fills motionList1 to motionList9, each with four sprites, for example "enemy 3 0" to
        // "enemy 3 3".
        for (int i = 1; i <= 9; i++)
        {
            Set(enemy, "motionList" + i, Sprites("enemy " + i));
        }

        Assault assault = Make("Assault", null, 0, 0, false).AddComponent<Assault>();
        Set(assault, "lineManager", lineManager);
        Set(assault, "ball", ball);
        Animate(assault, "assault");
        // Its entrance animation plays for 0.5 s.
        assault.anim = Animated(assault.gameObject, 0.5f);
        // The assault also carries a GameOverObject with a 60-wide box, so touching it can end the
        // round like an obstacle.
        GameOverObject assaultOver = assault.gameObject.AddComponent<GameOverObject>();
        Set(assaultOver, "lineManager", lineManager);
        assaultOver.bc = Box(assault.gameObject, 60);

        Fragment fragment = Make("Fragment", null, 0, 0, false).AddComponent<Fragment>();
        fragment.gameObject.AddComponent<Image>().sprite = new Sprite { name = "fragment" };
        // The test EffectsRemoveAndHideTheirObjects expects fragments still present at 1.9 s and
        // gone by 2.1 s.
        fragment.gameObject.AddComponent<DestroyObject>().destroyTime = 2f;

        // The board: rows of three lines, the first at the bottom.
        var lines = new List<Line>();
        for (int i = 0; i < rows * 3; i++)
        {
            // Lane from i % 3 and row from i / 3: for i = 4, x = (1 - 1) * 150 = 0 and y = -240 +
            // 1 * 120 = -120. The ball, at -360, sits one row below row 0.
            Line line = Make("Line", board, (i % 3 - 1) * cLaneWidth, -240 + i / 3 * cRowHeight).AddComponent<Line>();
            Set(line, "obstacleList", obstacles);
            Set(line, "lineManager", lineManager);
            Set(line, "ed", ellipseDummy.GetComponent<EllipseDummy>());
            Set(line, "upDonwDummy", upDownDummy.GetComponent<UpDownDummy>());
            lines.Add(line);
        }
        // The list order, three per row from the bottom, is what LineManager.Start uses to map
        // index i to row i / 3 and lane i % 3.
        Set(lineManager, "lineList", lines);
        Set(lineManager, "ball", ball);
        Set(lineManager, "enemy", enemy);
        Set(lineManager, "assault", assault);
        Set(lineManager, "fragment", fragment);

        for (int i = 0; i < 3; i++)
        {
            // Button i stands for lane i.
            scene.buttons[i] = Make("Button " + i, null, 0, 0).AddComponent<FirstButton>();
            scene.buttons[i].Number = i;
            Set(scene.buttons[i], "amidaManager", lineManager);
        }

        // A ready banner that hides once its animation has played.
        scene.banner = Make("Ready", null, 0, 0);
        // The banner's Animator keeps the default one-second clip.
        scene.banner.AddComponent<AnimationActive>().anim = Animated(scene.banner);
        return scene;
    }

    /// <summary>
    /// SetParent with false keeps the local values, and a null parent leaves the object at the
    /// root. Inactive objects run no Start or Update in Engine.Frame, so prefabs stay dormant until
    /// they are cloned and activated.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, bool active = true)
    {
        var obj = new GameObject(name);
        obj.transform.SetParent(parent, false);
        obj.transform.localPosition = new Vector3(x, y, 0);
        obj.SetActive(active);
        return obj;
    }

    static BoxCollider Box(GameObject obj, float width)
    {
        BoxCollider box = obj.AddComponent<BoxCollider>();
        // Only the width varies; height and depth are fixed at 40.
        box.size = new Vector3(width, 40, 40);
        return box;
    }

    static Animator Animated(GameObject obj, float clipLength = 1f)
    {
        Animator anim = obj.AddComponent<Animator>();
        anim.runtimeAnimatorController = controller;
        // Engine.Frame advances normalizedTime by deltaTime / clipLength, so a 0.5 s clip gains
        // 1/30 in each 1/60 s frame.
        anim.clipLength = clipLength;
        return anim;
    }

    static void Animate(Component c, string name)
    {
        // The component must declare fields named image and motionList, or Set fails.
        Set(c, "image", c.gameObject.AddComponent<Image>());
        Set(c, "motionList", Sprites(name));
    }

    /// <summary>
    /// Four sprites named name + " 0" to name + " 3".
    /// </summary>
    static List<Sprite> Sprites(string name) => Enumerable.Range(0, 4).Select(i => new Sprite { name = name + " " + i }).ToList();

    // Stands for the engine's loading of the scene's serialized fields.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
