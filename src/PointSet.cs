using UnityEngine;

/// <summary>
/// One shelter of a battle line and the spots left and right of it where a bot steps out to fire.
/// </summary>
public class PointSet : MonoBehaviour
{
    public Transform shelterPoint;
    public Transform leftPoint;
    public Transform rightPoint;
}
