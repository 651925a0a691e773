using UnityEngine;

/// <summary>
/// Base of what the shop sells: Level, Prop and Vehicle.
/// </summary>
public class BaseShopElement : MonoBehaviour
{
}
