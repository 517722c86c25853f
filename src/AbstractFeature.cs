/*
 * Base for switchable features: ApplyTesting runs the subclass's OnApplyTesting only when the
 * player's cohort equals ABGroup, while ForceApplyTesting runs it with no check.
 */
using UnityEngine;

public abstract class AbstractFeature: MonoBehaviour
{
	//Infos persos
	public enum State {Testing, Validated}
	public State state;

    public string ABGroup = string.Empty;

    public void ApplyTesting()
    {
		bool isFeatureValidatedGlobal = false;

        string cohortName = DalmevanSauce.GetPlayerCohort();
        if(cohortName == ABGroup)
        {
            isFeatureValidatedGlobal = true;
        }

		if (isFeatureValidatedGlobal)
		{
			OnApplyTesting();
		}
	}


	public void ForceApplyTesting()
	{
        OnApplyTesting();
	}

	public abstract void OnApplyTesting();
}
