using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses inactive instances of Prefab, made as children of the pool.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public GameObject Prefab;

    private List<GameObject> _pool = new List<GameObject>();

    /// <summary>
    /// An inactive pooled instance, activated, or a new one added to the pool.
    /// </summary>
    public GameObject GetNext()
    {
        _pool.RemoveAll(item => item == null);

        foreach (GameObject item in _pool)
        {
            if (!item.activeSelf)
            {
                item.SetActive(true);
                return item;
            }
        }

        GameObject created = Instantiate(Prefab, transform);
        created.SetActive(true);
        _pool.Add(created);
        return created;
    }
}
