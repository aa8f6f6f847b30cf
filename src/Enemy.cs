/*
 * Drives one enemy's UI sprite. Initialize records its type, fixes the image at 70×70 and picks
 * which serialized frame list to loop. Update then cycles through those frames every cTime
 * seconds. Warning enemies keep the static warningImage instead of animating. Pause enemies also
 * raise pauseFlg for time seconds, once, on the first frame the ball comes within 100 units below
 * them. Initialize must run before Update, since motionList and the image setup depend on it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
    public enum Type
    {
        Enemy,
        HighEnemy,
        Pause,
        Warning,
        UpDown,
        Assault
    }

    public int X { get; private set; }
    public Type EnemyType { get; private set; }

    [SerializeField]
    Ball ball;
    [SerializeField]
    Image image;
    [SerializeField]
    Sprite enemySprite3;
    [SerializeField]
    Sprite warningImage;

    [SerializeField]
    private List<Sprite> motionList = new List<Sprite>();
    [SerializeField]
    private List<Sprite> motionList1 = new List<Sprite>();
    [SerializeField]
    private List<Sprite> motionList2 = new List<Sprite>();
    [SerializeField]
    private List<Sprite> motionList3 = new List<Sprite>();
    [SerializeField]
    private List<Sprite> motionList4 = new List<Sprite>();
    [SerializeField]
    private List<Sprite> motionList5 = new List<Sprite>();
    [SerializeField]
    private List<Sprite> motionList6 = new List<Sprite>();
    [SerializeField]
    private List<Sprite> motionList7 = new List<Sprite>();
    [SerializeField]
    private List<Sprite> motionList8 = new List<Sprite>();
    [SerializeField]
    private List<Sprite> motionList9 = new List<Sprite>();
    [SerializeField]
    private List<List<Sprite>> motionListList = new List<List<Sprite>>();

    public const float time = 0.5f;
    public const float cTime = 0.2f;

    public bool pauseFlg;
    public bool pauseEndFlg;

    public float pauseTimer;

    float changeTimer;

    private int count;

    /// <summary>
    /// Every Type has a case, so motionList always ends up pointing at one of the serialized lists;
    /// Pause and Warning share motionList7.
    /// </summary>
    public void Initialize(Type t)
    {
        EnemyType = t;
        image.rectTransform.sizeDelta = new Vector2(70, 70);
        SetChangeAnimation();
        switch (t)
        {
            case Type.Enemy:
                motionList = motionList1;
                break;
            case Type.HighEnemy:
                motionList = motionList3;
                break;
            case Type.Pause:
                motionList = motionList7;
                break;
            case Type.Warning:
                motionList = motionList7;
                image.sprite = warningImage;
                break;
            case Type.UpDown:
                motionList = motionList4;
                break;
            case Type.Assault:
                motionList = motionList5;
                break;
        }
    }

    void Update()
    {
        // pauseEndFlg makes this a one-shot trigger: it fires only while the enemy sits higher
        // than the ball and less than 100 units away, and never again after that.
        if (EnemyType == Type.Pause && !pauseEndFlg &&
            Vector3.Distance(transform.localPosition, ball.transform.localPosition) < 100f)
        {
            if(transform.localPosition.y > ball.transform.localPosition.y)
            {
                pauseTimer = time;
                pauseEndFlg = true;
                pauseFlg = true;
            }
        }


        if(EnemyType != Type.Warning)
        {
            changeTimer -= Time.deltaTime;
            if (changeTimer < 0)
            {
                // changeTimer starts at 0, so the first Update shows index 0 at once; with a
                // four-sprite list the frames run 0, 1, 2, 3, 0, changing every 0.2 s.
                image.sprite = motionList[count];
                count++;
                if (count >= motionList.Count)
                {
                    count = 0;

                }
                changeTimer = cTime;
            }
        }
        

        if (pauseFlg)
        {
            // Counts down the 0.5 s set above; pauseFlg stays true until this timer drops below
            // zero.
            pauseTimer -= Time.deltaTime;
            if (pauseTimer < 0)
            {
                pauseFlg = false;
            }
        }
    }

    /// <summary>
    /// Appends all nine lists each time it runs, so motionListList grows by nine per Initialize
    /// call.
    /// </summary>
    private void SetChangeAnimation()
    {
        motionListList.Add(motionList1);
        motionListList.Add(motionList2);
        motionListList.Add(motionList3);
        motionListList.Add(motionList4);
        motionListList.Add(motionList5);
        motionListList.Add(motionList6);
        motionListList.Add(motionList7);
        motionListList.Add(motionList8);
        motionListList.Add(motionList9);
    }
}
