/*
 * Gives global access to three object pools: trails, trail masks and particle effects played on
 * destruction.
 */
using UnityEngine;
using Pathfinding;

public class PoolManager : MonoBehaviour
{
    public static PoolManager instance;

    public ObjectPool TrailPool;
    public ObjectPool TrailMaskPool;
    public ObjectPool DestroyFXPool;

    void Awake()
    {
        instance = this;
    }

    public GameObject GetTrail()
    {
        return TrailPool.GetNext();
    }

    public GameObject GetTrailMask()
    {
        return TrailMaskPool.GetNext();
    }

    public ParticleSystem GetDestroyFX()
    {
        // Takes the next pooled effect object and returns its ParticleSystem component.
        return DestroyFXPool.GetNext().GetComponent<ParticleSystem>();
    }
}
