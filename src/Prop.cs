/*
 * A shop element type that adds nothing to BaseShopElement.
 */
using UnityEngine;

public class Prop : BaseShopElement
{
}
