/*
 * Loops the image through motionList, advancing one sprite every cTime (0.2) seconds and wrapping
 * back to the first. The first Update shows frame 0 because changeTimer starts at 0.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ImageChange : MonoBehaviour {
    [SerializeField]
    Image image;

    [SerializeField]
    List<Sprite> motionList = new List<Sprite>();

    public const float cTime = 0.2f;

    float changeTimer;

    int count;
    void OnValidate()
    {
    }
    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        changeTimer -= Time.deltaTime;
        if (changeTimer < 0)
        {
            // count wraps to 0 before it can reach motionList.Count, so a non-empty list is always
            // indexed in range.
            image.sprite = motionList[count];
            count++;
            if(count >= motionList.Count)
            {
                count = 0;
               
            }
            changeTimer = cTime;
        }

    }
}
