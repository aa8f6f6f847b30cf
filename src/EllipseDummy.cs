/*
 * Marks an ellipse dummy and exposes the child that obstacles follow.
 */
using UnityEngine;

public class EllipseDummy : MonoBehaviour
{
    public GameObject ellipseDummyChild;
}
