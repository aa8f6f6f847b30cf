/*
 * Passes this button's Number to the assigned LineManager's BallSet when OnClick runs.
 */
using UnityEngine;

public class FirstButton : MonoBehaviour
{
    [SerializeField]
    LineManager amidaManager;
    public int Number;

    void OnClick()
    {
        amidaManager.BallSet(Number);
    }
}
