/*
 * Sets up a level prefab: in Awake it collects the prop placeholders and spawners among its
 * children and numbers the placeholders. It forwards placeholder clicks through an event and runs
 * its spawners. Spawn stores each spawner's returned ids in the static SpawnIds list, in spawner
 * order. SpawnForReplay hands such a list back to the spawners by the same index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Level : BaseShopElement
{
    /// <summary>
    /// Static, so the ids from the latest Spawn stay readable by other code after the call returns.
    /// </summary>
    public static List<int[]> SpawnIds = new List<int[]>();

    [SerializeField]
    private Vector2 _cameraPropsPosition;
    [SerializeField]
    private float _cameraPropsOrtho = 5;




    public event Action<PropPlaceholder> PropPlaceholderClick;

    public string Name { get; private set; }

    public PropPlaceholder[] PropPlaceholders { get; private set; }
    public Spawner[] Spawners { get; private set; }




    public Vector2 CameraPropsPosition { get { return _cameraPropsPosition; } }
    public float CameraPropsOrtho { get { return _cameraPropsOrtho; } }




    private void Awake()
    {
        // Unity appends "(Clone)" to instantiated copies, and stripping it makes Name match the
        // prefab's name.
        Name = name.Replace("(Clone)", string.Empty);
        PropPlaceholders = GetComponentsInChildren<PropPlaceholder>();
        Spawners = GetComponentsInChildren<Spawner>();

        for (int i = 0; i < PropPlaceholders.Length; i++)
        {
            // Each placeholder receives this level and its index in the array.
            PropPlaceholders[i].Init(this, i);
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;
        // The orthographic size is half the view height, so the cube side is ortho * 2. The
        // default of 5 draws a 10 by 10 square.
        Gizmos.DrawWireCube(_cameraPropsPosition, Vector2.one * _cameraPropsOrtho * 2);
    }




    public void SetPropPlaceholdersVisibility(bool isVisible)
    {
        for (int i = 0; i < PropPlaceholders.Length; i++)
        {
            if (isVisible)
                PropPlaceholders[i].Show();
            else
                PropPlaceholders[i].Hide();
        }
    }

    public void PerformPropPlaceholderClick(PropPlaceholder propPlaceholder)
    {
        if (PropPlaceholderClick != null)
            PropPlaceholderClick(propPlaceholder);
    }

    public void Spawn()
    {
        SpawnIds.Clear();
        for (int i = 0; i < Spawners.Length; i++)
        {
            SpawnIds.Add(Spawners[i].Spawn());
        }
    }

    public void SpawnForReplay(List<int[]> spawnIds)
    {
        if (spawnIds == null)
            return;

        // The given list replaces SpawnIds and is read by spawner index, so it needs an entry for
        // every spawner. A null list spawns nothing.
        SpawnIds = spawnIds;
        for (int i = 0; i < Spawners.Length; i++)
        {
            Spawners[i].SpawnForReplay(SpawnIds[i]);
        }
    }
}
