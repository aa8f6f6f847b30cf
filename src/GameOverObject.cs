/*
 * Keeps an obstacle on a moving dummy's world position every frame, and removes the obstacle once
 * the assigned LineManager reports GameClearFlg.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverObject : MonoBehaviour
{
    public GameObject dummy;
    public Image image;
    public BoxCollider bc;
    [SerializeField]
    private LineManager lineManager;

    void Update()
    {
        if(lineManager != null && lineManager.GameClearFlg)
        {
            Destroy(gameObject);
        }

        if (dummy == null) {
            return;
        }

        transform.position = dummy.transform.position;
    }
}
