/*
 * Represents one cell of the LineManager's lineArray grid, indexed [Y, X], and places obstacles on
 * the cells of its own row. SetType picks random columns, writes the chosen Type into the target
 * cells and instantiates the matching prefab from obstacleList. For Ellipse and UpDown it also
 * creates a moving dummy that the obstacle follows through GameOverObject. Each obstacle and dummy
 * is recorded on the cell it sits in, so Reset on that cell destroys them and hides the cell.
 * Initialize must set Y before SetType, which needs lineManager.lineArray populated.
 */
using UnityEngine;
using System.Collections.Generic;

public class Line : MonoBehaviour {
	public enum Type
	{
		None,
		Small,
		Medium,
		Large,
		Enemy,
        HighEnemy,
        Dizzy,
        Ellipse,
        Pause,
        Warning,
        UpDown,
        Assault
	}
	public int X { get; private set;}
	public int Y { get; private set;}
	public Type LineType { get; private set;}

    [SerializeField]
    List<GameObject> obstacleList;
    [SerializeField]
    LineManager lineManager;
    [SerializeField]
    EllipseDummy ed;
    [SerializeField]
    UpDownDummy upDonwDummy;

    public GameObject obstacleTemp;
    // The dummy that this line's Ellipse or UpDown obstacle follows.
    GameObject dummyTemp;

    /// <summary>
    /// Y selects the row of lineArray that SetType and GenerateObstacle work on.
    /// </summary>
    public void Initialize(int x, int y)
    {
        X = x;
        Y = y;
    }

    public void LineActive(bool act)
    {
        gameObject.SetActive(act);
    }

    public void SetType(Type t)
    {
        // x (0–2) picks the column for Small and Medium and is marked with t for every type,
        // including Dizzy, Ellipse and UpDown, which are placed on column 1; y (0–1) is the Large
        // column.
        int x = Random.Range(0, 3);
        int y = Random.Range(0, 2);
        lineManager.lineArray[Y, x].LineType = t;
        switch (t)
        {
            case Type.Small:
                // obstacleList is indexed by enum value minus one: Small→0, Medium→1, Large→2,
                // Dizzy→5, Ellipse→6, UpDown→9, so the list needs at least ten entries in that
                // order.
                GenerateObstacle(obstacleList[(int)t - 1], x, t);
                break;
            case Type.Medium:
                GenerateObstacle(obstacleList[(int)t - 1], x, t);
                break;
            case Type.Large:
                GenerateObstacle(obstacleList[(int)t-1], y, t);
                lineManager.lineArray[Y, y].LineType = t;
                break;
            case Type.Dizzy:
                GameObject dizzy = GenerateObstacle(obstacleList[(int)t - 1], 1, t);
                float time = Random.Range(0f, 1f);
               
                // Starting at a random normalized time between 0 and 1 keeps the animations of
                // different cells out of step.
                dizzy.GetComponent<Animator>().Play("6 Dizzy",0, time);
                break;
            case Type.Ellipse:
                GameObject ellipse = GenerateObstacle(obstacleList[(int)t - 1], 1, t);
                EllipseDummy edTemp = Instantiate(ed);
                edTemp.transform.parent = lineManager.lineArray[Y,1].transform;
                edTemp.transform.localScale = new Vector3(1f, 1f, 1f);
                edTemp.transform.localPosition = Vector3.zero;
                edTemp.gameObject.SetActive(true);
                // Stored on the column-1 cell so that cell's Reset destroys the dummy along with
                // the obstacle.
                lineManager.lineArray[Y, 1].dummyTemp = edTemp.gameObject;

                // GameOverObject copies this child's world position each frame, so the obstacle
                // follows the dummy's animation.
                ellipse.GetComponent<GameOverObject>().dummy = edTemp.ellipseDummyChild;
                float timeEllipse = Random.Range(0f, 1f);

                edTemp.ellipseDummyChild.transform.parent.gameObject.GetComponent<Animator>().Play("Ellipse Dummy", 0, timeEllipse);
                break;
            case Type.UpDown:
                GameObject upDown = GenerateObstacle(obstacleList[(int)t - 1], 1, t);
                UpDownDummy upDownDummy = Instantiate(upDonwDummy);
                upDownDummy.transform.parent = lineManager.lineArray[Y, 1].transform;
                upDownDummy.transform.localScale = new Vector3(1f, 1f, 1f);
                upDownDummy.transform.localPosition = Vector3.zero;
                upDownDummy.gameObject.SetActive(true);
                lineManager.lineArray[Y, 1].dummyTemp = upDownDummy.gameObject;

                upDown.GetComponent<GameOverObject>().dummy = upDownDummy.upDownDummyChild;
                break;
        }
    }

    public void Reset()
    {
        LineType = Type.None;
        if (obstacleTemp != null)
        {
            Destroy(obstacleTemp);
        }
        if (dummyTemp != null)
        {
            Destroy(dummyTemp);
        }
        gameObject.SetActive(false);
    }

    GameObject GenerateObstacle(GameObject go, int x, Type t)
    {
        GameObject obstacle = Instantiate(go);
        // Parents with world position kept, then overwrites scale and local position with the
        // prefab's own values, so the obstacle sits at the same offset inside every cell.
        obstacle.transform.SetParent(lineManager.lineArray[Y,x].transform, true);
        obstacle.transform.localScale = new Vector3(1f, 1f, 1f);
        obstacle.transform.localPosition = go.transform.localPosition;

        // Copies the prefab's name, dropping the "(Clone)" suffix that Instantiate adds.
        obstacle.name = go.name;

        obstacle.SetActive(true);
        // Replaces any earlier obstacle reference on that cell; Reset destroys only the one stored
        // here.
        lineManager.lineArray[Y, x].obstacleTemp = obstacle;

        // Lineに障害物が置かれてる情報を記憶
        lineManager.lineArray[Y, x].LineType = t;

        // True whenever t is not None, so the target cell is shown as soon as it holds an
        // obstacle.
        if (lineManager.lineArray[Y, x].LineType != Line.Type.None)
        {
            lineManager.lineArray[Y, x].gameObject.SetActive(true);
        }
       
        return obstacle;
    }

}
