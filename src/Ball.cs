/*
 * Holds the ball's physics, particle and line-manager references plus grid coordinates X and Y. It
 * calls LineManager.GameOver when it enters a trigger carrying GameOverObject.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    [SerializeField]
    public Rigidbody rigidBody;
    [SerializeField]
    public LineManager lineManager;
    [SerializeField]
    public ParticleSystem ps;

    public bool moveFlg = false;

    public int X { get; private set; }
    public int Y { get; private set; }

    public float force = 120f;
    public float gravity = 20f;

    // Use this for initialization
    void Start()
    {
        // Places the particle system at a fixed local offset from the ball.
        ps.transform.localPosition = new Vector3(0, -2.9f, -202.03f);
    }

    //外部から指定するパラメータ
    void Initialize(int x, int y)
    {
        X = x;
        Y = y;
    }

    private void OnTriggerEnter(Collider col)
    {
        // Colliders without a GameOverObject component are ignored.
        GameOverObject obj = col.GetComponent<GameOverObject>();
        if (obj != null)
        {
            lineManager.GameOver();
        }
    }
}
