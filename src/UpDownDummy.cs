using UnityEngine;

/// <summary>
/// Holds the child that an UpDown obstacle's GameOverObject follows each frame.
/// </summary>
public class UpDownDummy : MonoBehaviour
{
    public GameObject upDownDummyChild;
}
