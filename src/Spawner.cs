using UnityEngine;

/// <summary>
/// Makes one of its prefabs, picked at random, under itself; a replay makes the same ones again.
/// </summary>
public class Spawner : MonoBehaviour
{
	[SerializeField] private GameObject[] _prefabs;

	public int[] Spawn()
	{
		int[] ids = { Random.Range(0, _prefabs.Length) };
		SpawnForReplay(ids);
		return ids;
	}

	public void SpawnForReplay(int[] ids)
	{
		for (int i = 0; i < ids.Length; i++)
		{
			GameObject spawned = (GameObject)Instantiate(_prefabs[ids[i]]);
			spawned.transform.parent = transform;
			spawned.transform.localPosition = Vector3.zero;
		}
	}
}
