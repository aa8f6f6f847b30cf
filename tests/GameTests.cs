/*
 * The tests drive the static engine stub directly. Play clears the engine, seeds Random, builds a
 * scene and runs one frame so that LineManager.Start lays out the stage, then retries with later
 * seeds until the stage meets the test's condition. Click and Run then play the round, and the
 * helpers read positions and types off the lines so that results can be checked against the
 * layout. Because the engine state is shared and static, each test starts over from Engine.Clear
 * inside Play.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.Native;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static, so one test runs at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    const float cFrame = 1f / 60f;
    GameScene scene;
    /// <summary>
    /// Filled by LineManager.Start, so this can be read only after Play's first frame.
    /// </summary>
    Line[,] Lines => scene.lineManager.lineArray;
    Ball Ball => scene.ball;
    static Enemy[] Enemies => Find<Enemy>();

    static T[] Find<T>() where T : Object => Object.FindObjectsOfType<T>();

    static Vector3 At(Component c) => c.transform.localPosition;

    // Lays out stages from seed 0 on until the first frame gives one that the test needs.
    void Play(Func<bool> wanted, int rows = 5)
    {
        // Seeds from 0 to 999 are tried in order. Since the seed is set before Build, a given seed
        // always yields the same stage.
        for (int seed = 0; seed < 1000; seed++)
        {
            Engine.Clear();
            UnityEngine.Random.InitState(seed);
            scene = GameScene.Build(rows);
            Engine.Frame(cFrame);
            if (wanted())
            {
                return;
            }
        }
        Assert.Fail("no such stage");
    }

    void Run(float seconds, Func<bool> until = null)
    {
        // The 0.001 margin absorbs float drift: Run(0.1f) runs exactly 6 frames instead of a
        // possible 7. The until check comes before each frame, so the loop stops on the first
        // frame where it holds.
        for (float t = 0; t < seconds - 0.001f && (until == null || !until()); t += cFrame)
        {
            Engine.Frame(cFrame);
        }
    }

    /// <summary>
    /// Calls OnClick on the button's components, as a UI click would.
    /// </summary>
    void Click(int lane) => scene.buttons[lane].gameObject.SendMessage("OnClick", null);

    /// <summary>
    /// Max returns the row's one type, assuming that None, which the empty lines keep, sorts below
    /// every other type.
    /// </summary>
    Line.Type RowType(int y) => Enumerable.Range(0, 3).Max(x => Lines[y, x].LineType);

    int LaneOf(int y, Line.Type t) => Enumerable.Range(0, 3).First(x => Lines[y, x].LineType == t);

    /// <summary>
    /// Enemies are placed at their line's position, so a matching y finds the row's enemy. It gives
    /// null when the row has none.
    /// </summary>
    Enemy EnemyOf(int y) => Enemies.SingleOrDefault(e => At(e).y == At(Lines[y, 0]).y);

    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.5f);

    // Plays a stage whose first row has a Small obstacle into the ball's lane.
    void GameOver()
    {
        Play(() => RowType(0) == Line.Type.Small);
        // Clicks the lane whose line in row 0 holds the obstacle, then waits up to 2 s for the
        // ball to hide.
        Click(Enumerable.Range(0, 3).First(x => Lines[0, x].obstacleTemp != null));
        Run(2f, () => !Ball.gameObject.activeSelf);
    }

    [Fact]
    public void StageIsLaidOut()
    {
        // Forty rows with 11 distinct row types, so that every type is checked at least once.
        Play(() => Enumerable.Range(0, 40).Select(RowType).Distinct().Count() == 11, 40);
        for (int y = 0; y < 40; y++)
        {
            Line.Type t = RowType(y);
            Line[] row = Enumerable.Range(0, 3).Select(x => Lines[y, x]).ToArray();
            Assert.All(row, l => Assert.Contains(l.LineType, new[] { Line.Type.None, t }));
            // Shown are the lines that hold an obstacle, as their child.
            Assert.All(row, l => Assert.Equal(l.gameObject.activeSelf, l.obstacleTemp?.transform.parent == l.transform));
            GameObject obstacle = row.Select(l => l.obstacleTemp).SingleOrDefault(o => o != null);
            Enemy enemy = EnemyOf(y);
            // A row has an enemy exactly when its type's name is also an Enemy.Type name, which is
            // the same test as the TryParse in LineManager.Start.
            Assert.Equal(Enum.IsDefined(typeof(Enemy.Type), t.ToString()) ? t.ToString() : null, enemy?.EnemyType.ToString());
            Assert.True(enemy == null || At(Lines[y, LaneOf(y, t)]).x == At(enemy).x);
            if (t == Line.Type.Large)
            {
                // Between two of the lanes at -150, 0 and 150.
                Assert.Equal(GameScene.cLaneWidth, Math.Abs(obstacle.transform.position.x) * 2);
            }
            if (t == Line.Type.Dizzy)
            {
                Assert.True(obstacle.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("6 Dizzy"));
            }
            if (t == Line.Type.Ellipse || t == Line.Type.UpDown)
            {
                GameObject dummy = obstacle.GetComponent<GameOverObject>().dummy;
                // Wherever the obstacle lies, its dummy's grandparent is the middle line.
                Assert.Same(row[1].transform, dummy.transform.parent.parent);
                dummy.transform.localPosition = new Vector3(30, 10, 0);
                Engine.Frame(cFrame);
                // One frame after the dummy moves, the obstacle has followed it.
                Near(dummy.transform.position, obstacle.transform.position);
                // Reset removes the dummy with the obstacle.
                row[1].Reset();
                Engine.Frame(cFrame);
                Assert.True(dummy == null);
            }
        }
    }

    [Fact]
    public void ClickSetsTheBallAtTheFootOfItsLane()
    {
        Play(() => true);
        Click(2);
        Assert.Equal(At(Lines[0, 2]).x, At(Ball).x);
        Assert.True(At(Ball).y < At(Lines[0, 2]).y);
        Assert.True(Ball.moveFlg);
        // The ball is set once a round.
        Click(0);
        Assert.Equal(At(Lines[0, 2]).x, At(Ball).x);
    }

    [Fact]
    public void BallClimbsAndAPauseEnemyHoldsItOnce()
    {
        Play(() => RowType(0) == Line.Type.Pause);
        Enemy pause = EnemyOf(0);
        Click(LaneOf(0, Line.Type.Pause));
        float y = At(Ball).y;
        Run(0.1f);
        // Six frames, each moving the ball up by force / 60.
        Assert.Equal(y + Ball.force * 0.1f, At(Ball).y, 0.1f);
        Run(1f, () => pause.pauseFlg);
        y = At(Ball).y;
        // The hold begins within 100 below the enemy.
        Assert.InRange(At(pause).y - y, 0f, 100f);
        Run(0.45f);
        // Still held after 0.45 s but moving again by 0.55 s, so the hold lasts about half a
        // second.
        Assert.Equal(y, At(Ball).y);
        Run(0.1f);
        Assert.True(At(Ball).y > y);
        // Still within 100 below the enemy, but it holds only once.
        Run(0.3f);
        Assert.False(pause.pauseFlg);
        Assert.InRange(At(pause).y - At(Ball).y, 0f, 100f);
    }

    [Fact]
    public void ContactEndsTheRoundInFragments()
    {
        GameOver();
        Vector3 at = Ball.transform.position;
        Assert.False(Ball.moveFlg);
        Fragment[] fragments = Find<Fragment>();
        Assert.All(fragments, f => Near(at, f.transform.position));
        Run(0.5f);
        Assert.Equal(at.y, Ball.transform.position.y);
        // Adding 360 before % 360 maps atan2's negative results into 0 to 359; a fragment straight
        // below gives -90 + 360 = 270.
        var angles = fragments.Select(f => f.transform.position - at).Select(d => (int)Math.Round(Math.Atan2(d.y, d.x) * 180 / Math.PI + 360) % 360);
        Assert.Equal(new[] { 0, 45, 90, 135, 180, 225, 270, 315 }, angles.OrderBy(a => a));
        // One past the 540 x 920 box is removed, the rest stay.
        Fragment right = fragments.Single(f => f.transform.position.x - at.x > 0.2f && Math.Abs(f.transform.position.y - at.y) < 0.01f);
        right.transform.localPosition = new Vector3(269.95f, 0, 0);
        Run(0.5f);
        Assert.True(right == null);
        Assert.Equal(7, Find<Fragment>().Length);
    }

    [Fact]
    public void PassingTheTopRowClears()
    {
        // Lane 0 must be free of obstacles in all five rows, with no Assault row, so the ball
        // climbs lane 0 untouched.
        Play(() => Enumerable.Range(0, 5).All(y => Lines[y, 0].obstacleTemp == null && RowType(y) != Line.Type.Assault));
        Assert.NotEmpty(Find<GameOverObject>());
        Click(0);
        Run(10f, () => scene.lineManager.GameClearFlg);
        Assert.False(Ball.moveFlg);
        float y = At(Ball).y;
        Assert.True(y > At(Lines[4, 0]).y);
        Run(0.1f);
        Assert.Equal(y, At(Ball).y);
        // Once the round is cleared, no GameOverObject is left.
        Assert.Empty(Find<GameOverObject>());
    }

    [Fact]
    public void AssaultChargesToTheBallsMirrorPoint()
    {
        Play(() => RowType(0) == Line.Type.Assault);
        Click(0);
        Engine.Frame(cFrame);
        Assert.True(scene.lineManager.assaultFlg);
        Assault assault = Find<Assault>().Single();
        // The assault spawns at its enemy's x.
        Assert.Equal(EnemyOf(0).transform.position.x, assault.transform.position.x);
        // Waits for the 0.5 s entrance animation to disable its Animator.
        Run(1f, () => !assault.anim.enabled);
        Vector3 start = assault.transform.position;
        Vector3 ball = Ball.transform.position;
        Run(1.2f);
        // The target is the mirror of the start through the ball, 2 * ball - start. From (0, 0)
        // with the ball at (10, 20), the target is (20, 40), and 1.2 s later the assault is at
        // 0.96 of the way, (19.2, 38.4).
        Near(Vector3.Lerp(start, ball + ball - start, 0.96f), assault.transform.position);
        Assert.StartsWith("assault", assault.GetComponent<Image>().sprite.name);
        Run(0.1f);
        // Within a further 0.1 s the assault is removed and assaultFlg is cleared again.
        Assert.True(assault == null);
        Assert.False(scene.lineManager.assaultFlg);
    }

    [Fact]
    public void SpritesChangeEvery0_2sAndLoop()
    {
        // Forty rows are needed to get all six enemy types at once.
        Play(() => Enemies.Select(e => e.EnemyType).Distinct().Count() == 6, 40);
        Enemy[] enemies = Enemies;
        Image[] images = enemies.Select(e => e.GetComponent<Image>()).Append(Ball.GetComponent<Image>()).ToArray();
        List<string>[] shown = images.Select(i => new List<string>()).ToArray();
        for (int f = 0; f < 60; f++)
        {
            Engine.Frame(cFrame);
            for (int i = 0; i < images.Length; i++)
            {
                shown[i].Add(images[i].sprite.name);
            }
        }
        // By Enemy.Type: each type's own frames, and Warning's one sprite.
        string[] frames = { "enemy 1", "enemy 3", "enemy 7", "warning", "enemy 4", "enemy 5" };
        for (int i = 0; i < images.Length; i++)
        {
            string name = i < enemies.Length ? frames[(int)enemies[i].EnemyType] : "ball";
            // Over 60 frames (1 s), with a new sprite every 0.2 s, the distinct runs read 0, 1, 2,
            // 3 and back to 0. Dropping consecutive repeats leaves exactly that sequence.
            IEnumerable<string> expected = name == "warning" ? new[] { name } : new[] { 0, 1, 2, 3, 0 }.Select(k => name + " " + k);
            Assert.Equal(expected, shown[i].Where((n, f) => f == 0 || n != shown[i][f - 1]));
        }
    }

    [Fact]
    public void EffectsRemoveAndHideTheirObjects()
    {
        Play(() => true);
        Run(0.95f);
        // The banner's one-second clip has not finished at 0.95 s; by 1.05 s it has, and the
        // banner is hidden.
        Assert.True(scene.banner.activeSelf);
        Run(0.1f);
        Assert.False(scene.banner.activeSelf);
        // GameOver calls Play, so it starts a fresh scene; its fragments' two-second lifetime is
        // timed from there.
        GameOver();
        Run(1.9f);
        Assert.NotEmpty(Find<DestroyObject>());
        Run(0.2f);
        Assert.Empty(Find<DestroyObject>());
    }

    [Fact]
    public void AppStateClientThrowsItsMessage()
    {
        var client = new UnsupportedAppStateClient("no app state");
        Assert.Equal("no app state", Assert.Throws<NotImplementedException>(() => client.LoadState(0, null)).Message);
        Assert.Equal("no app state", Assert.Throws<NotImplementedException>(() => client.UpdateState(0, new byte[1], null)).Message);
        // A null message is rejected when the client is built.
        Assert.Throws<ArgumentNullException>(() => new UnsupportedAppStateClient(null));
    }

    [Fact]
    public void OneAssaultAtATime()
    {
        Play(() => RowType(0) == Line.Type.Assault);
        // With assaultFlg already set, LineManager's while loop stops before advancing assaultRow,
        // so the pending Assault row waits instead of being skipped.
        scene.lineManager.assaultFlg = true;
        Click(0);
        Run(0.1f);
        Assert.Empty(Find<Assault>());
        scene.lineManager.assaultFlg = false;
        // Once the flag is cleared, the waiting row spawns its assault on the very next frame.
        Engine.Frame(cFrame);
        Assert.Single(Find<Assault>());
    }

    [Fact]
    public void ContactWithoutGameOverObjectChangesNothing()
    {
        Play(() => true);
        Click(0);
        GameObject plain = new GameObject("Plain");
        // An overlapping box without a GameOverObject must not end the round.
        plain.AddComponent<BoxCollider>().size = new Vector3(100, 100, 100);
        plain.transform.position = Ball.transform.position;
        Engine.Frame(cFrame);
        Assert.True(Ball.moveFlg && Ball.gameObject.activeSelf);
    }

    [Fact]
    public void PauseEnemyHoldsOnlyABallBelowIt()
    {
        Play(() => RowType(0) == Line.Type.Pause);
        Enemy pause = EnemyOf(0);
        // The ball is placed 50 above the enemy, outside the band below it where a hold starts.
        Ball.transform.localPosition = At(pause) + new Vector3(0, 50, 0);
        Run(0.2f);
        Assert.False(pause.pauseFlg);
    }

    [Fact]
    public void GameOverObjectWithoutLineManagerFollowsItsDummy()
    {
        // A GameOverObject with no LineManager still follows its dummy.
        GameOverObject obstacle = new GameObject("Obstacle").AddComponent<GameOverObject>();
        obstacle.dummy = new GameObject("Dummy");
        obstacle.dummy.transform.position = new Vector3(5, 6, 0);
        Engine.Frame(cFrame);
        Near(obstacle.dummy.transform.position, obstacle.transform.position);
    }
}
