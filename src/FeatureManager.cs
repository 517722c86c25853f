/*
 * Singleton that, on Awake, applies each feature component on active objects under it: Validated
 * ones always run, Testing ones only for their cohort. Calling Reset again reapplies them but
 * never clears a flag.
 */
using UnityEngine;

public class FeatureManager : MonoBehaviour
{
    public static FeatureManager instance;

    public bool debugMode ;

	void Awake()
	{
		instance = this;
        Reset();
    }
    
    //lancement d'application
    public void Start()
    {
    }

	public void Reset()
	{
		AbstractFeature[] components = GetComponentsInChildren<AbstractFeature>(false);
		foreach (AbstractFeature f in components)
		{
			if (f.state == AbstractFeature.State.Validated)
			{
				f.ForceApplyTesting();
			}
			else if (f.state == AbstractFeature.State.Testing)
			{
				f.ApplyTesting();
			}
		}
    }
}
