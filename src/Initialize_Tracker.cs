using UnityEngine;

/// <summary>
/// A marker's tracker, numbered by cosID. When metaio shows its object, it hands its transform, its
/// mesh and its point to the gyro controller.
/// </summary>
public class Initialize_Tracker : MonoBehaviour
{
    public int cosID;
    public Transform Mesh;
    public Transform Point;

    void OnEnable()
    {
        FlowController.Instance._metaio.VR(transform, Mesh, Point);
    }
}
