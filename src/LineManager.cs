using UnityEngine;
using System.Collections.Generic;

public class LineManager : MonoBehaviour
{
    public const int cFragmentCount = 8;

    /// <summary>
    /// The board's lines, row by row from the bottom, three a row.
    /// </summary>
    [SerializeField]
    List<Line> lineList = new List<Line>();
    [SerializeField]
    Ball ball;
    [SerializeField]
    Enemy enemy;
    [SerializeField]
    Assault assault;
    [SerializeField]
    Fragment fragment;

    public Line[,] lineArray;
    public bool assaultFlg;
    public bool GameClearFlg { get; private set; }

    // The Enemy of each row, or null for an obstacle row.
    Enemy[] enemyArray;
    int lane = -1;
    // The next row whose Assault is still to come.
    int assaultRow;

    // Use this for initialization
    void Start()
    {
        lineArray = new Line[lineList.Count / 3, 3];
        for (int i = 0; i < lineList.Count; i++)
        {
            lineArray[i / 3, i % 3] = lineList[i];
            lineList[i].Initialize(i % 3, i / 3);
            lineList[i].Reset();
        }

        enemyArray = new Enemy[lineArray.GetLength(0)];
        int typeCount = System.Enum.GetValues(typeof(Line.Type)).Length;
        for (int y = 0; y < enemyArray.Length; y++)
        {
            // Every row gets one type other than None; SetType places its obstacles.
            Line.Type t = (Line.Type)Random.Range(1, typeCount);
            lineArray[y, 0].SetType(t);
            Enemy.Type enemyType;
            if (!System.Enum.TryParse(t.ToString(), out enemyType))
            {
                continue;
            }
            for (int x = 0; x < 3 && enemyArray[y] == null; x++)
            {
                // The enemy stands on the line that SetType marked with its type.
                if (lineArray[y, x].LineType == t)
                {
                    enemyArray[y] = Generate(enemy, lineArray[y, x].transform.localPosition);
                    enemyArray[y].Initialize(enemyType);
                }
            }
        }
    }

    /// <summary>
    /// Puts the ball at the foot of lane number and starts it; the ball is set once a round, so a
    /// later click changes nothing.
    /// </summary>
    public void BallSet(int number)
    {
        if (lane >= 0)
        {
            return;
        }
        lane = number;
        Vector3 foot = ball.transform.localPosition;
        foot.x = lineArray[0, number].transform.localPosition.x;
        ball.transform.localPosition = foot;
        ball.moveFlg = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!ball.moveFlg)
        {
            return;
        }

        // An Assault row charges once the ball reaches the row before it, one Assault at a time.
        while (!assaultFlg && assaultRow < enemyArray.Length &&
            (assaultRow == 0 || ball.transform.localPosition.y >= lineArray[assaultRow - 1, lane].transform.localPosition.y))
        {
            Enemy e = enemyArray[assaultRow++];
            if (e != null && e.EnemyType == Enemy.Type.Assault)
            {
                assaultFlg = true;
                Generate(assault, e.transform.localPosition);
            }
        }

        foreach (Enemy e in enemyArray)
        {
            // A Pause enemy holds the ball while its pauseFlg is set.
            if (e != null && e.pauseFlg)
            {
                return;
            }
        }

        ball.transform.localPosition += new Vector3(0, ball.force * Time.deltaTime, 0);
        if (ball.transform.localPosition.y > lineArray[enemyArray.Length - 1, lane].transform.localPosition.y)
        {
            GameClearFlg = true;
            ball.moveFlg = false;
        }
    }

    /// <summary>
    /// The ball stops, hides and breaks into a ring of fragments.
    /// </summary>
    public void GameOver()
    {
        ball.moveFlg = false;
        ball.gameObject.SetActive(false);
        for (int i = 0; i < cFragmentCount; i++)
        {
            Generate(fragment, ball.transform.localPosition).Initialize(360 / cFragmentCount * i);
        }
    }

    // Enemies, assaults and fragments stand on the board beside the lines and the ball.
    T Generate<T>(T prefab, Vector3 localPosition) where T : Component
    {
        T obj = Instantiate(prefab);
        obj.transform.SetParent(ball.transform.parent, false);
        obj.transform.localPosition = localPosition;
        obj.gameObject.SetActive(true);
        return obj;
    }
}
