using UnityEngine;

/// <summary>
/// Base of the achievements, children of the AchievementManager: progress against an objective,
/// and a reward (OnValidation) given once when it is reached.
/// </summary>
public abstract class Achievement : MonoBehaviour
{
    public int objective;
    public string unlockableSkinId;

    public int GetObjective()
    {
        return objective;
    }

    public abstract int GetRealCurrentState();

    public int GetCurrentState()
    {
        return GetRealCurrentState();
    }

    public virtual string GetStringCurrentState()
    {
        return GetCurrentState().ToString();
    }

    public virtual bool IsValid()
    {
        return GetCurrentState() >= GetObjective();
    }

    public virtual float GetPercent()
    {
        if (GetObjective() == 0)
            return 1f;
        return (float)GetCurrentState() / GetObjective();
    }

    public abstract void OnValidation();
}
