using UnityEngine;

/// <summary>
/// A ragdoll pose asset that Vehicle loads; none ship.
/// </summary>
public class DollPose : ScriptableObject
{
}
