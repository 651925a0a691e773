using UnityEngine;

/// <summary>
/// Marks a saw: arrows do not stick to it.
/// </summary>
public class Saw : MonoBehaviour
{
}
