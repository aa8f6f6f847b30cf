/*
 * Moves a debris sprite in a straight line at a fixed heading until it leaves the play area.
 * Initialize takes the heading in degrees and randomizes the sprite's Z rotation, its uniform
 * scale (0.1–1) and its speed (0.5–1.5 world units per second). Each Update converts the heading
 * to a unit vector, advances along it and destroys the object once its local position passes ±270
 * horizontally or ±460 vertically. Without Initialize, angle stays 0 and speed stays 0.2.
 */
using UnityEngine;

public class Fragment : MonoBehaviour
{
    int angle;
    float firstTimer;
    float time;
    Vector3 target;
    bool firstFlg;
    float speed = 0.2f;
    float add;
    float aSpeed = 1.5f;

    // Use this for initialization
    public void Initialize(int angle)
    {
        this.angle = angle;
        target = transform.position;
        // 0なら左
        int dir = Random.Range(0, 2);

        float r = Random.Range(-360f, 360f);
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, transform.localRotation.z + r));

        float scale = Random.Range(0.1f, 1f);
        transform.localScale = new Vector2(scale, scale);

        firstTimer = 5f;

        speed = Random.Range(0.5f, 1.5f);

    }

    // Update is called once per frame
    void Update()
    {
        if (!firstFlg)
        {
            firstTimer -= Time.deltaTime;
        }

        // 角度をラジアンに
        float a = angle * Mathf.Deg2Rad;

        // ラジアンから x,y を求める
        Vector3 v = new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0);

        // 移動量 = ベクトル×移動量×デルタタイム
        transform.position += v * speed * Time.deltaTime;

        // For angle 90 the vector is (0,1,0), so the fragment rises until its local y exceeds 460.
        if (transform.localPosition.x < -270 ||
            transform.localPosition.x > 270 ||
            transform.localPosition.y < -460 ||
            transform.localPosition.y > 460)
        {
            Destroy(gameObject);
        }
    }

    private void RotateMove()
    {
        firstTimer -= Time.deltaTime;
        
        // Adds 0.008 rad to the heading per call, bending the path into a curve.
        add += 0.008f;

        // 角度をラジアンに
        float a = angle * Mathf.Deg2Rad + add;

        // ラジアンから x,y を求める
        Vector3 v = new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0);

        // 移動量 = ベクトル×移動量×デルタタイム
        transform.position += v * speed * Time.deltaTime;
    }
}
