using UnityEngine;

/// <summary>
/// A part of the ragdoll (the ragdoll itself is not here): the damage it takes scores while a Game runs.
/// </summary>
public class DollPart : MonoBehaviour
{
	public void Damage(int damage, Vector3[] points, float multiplier)
	{
		if (Game.Instanse != null)
			Game.Instanse.ScorePanel.AddScore((int)(damage * multiplier), ScoreType.Regular);
	}
}
