using UnityEngine;

public class DestroyObject : MonoBehaviour
{
    public float destroyTime;

    // Use this for initialization
    void Start()
    {
        // The object is scheduled for removal once, here; later changes to destroyTime do not move
        // that moment.
        Destroy(gameObject, destroyTime);
    }

    // Update is called once per frame
    void Update()
    {
        destroyTime -= Time.deltaTime;
    }
}
