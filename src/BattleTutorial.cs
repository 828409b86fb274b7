/*
 * While the tutorial is at step 2, Update calls DoTutorialStep each frame, and every non-null
 * entry in TutorialTargets blinks as a tutorial status effect representation.
 */
using System.Collections.Generic;
using UnityEngine;
/**
 * Battle implementation for the Tutorial mission.
 */
public partial class Battle
{
    private List<IStatusEffect> TutorialTargets;

    private void DoTutorialStep()
    {
        if (TutorialStep == 2)
        {
            if (TutorialTargets != null)
            {
                for (int i = 0; i < TutorialTargets.Count; i++)
                {
                    if (TutorialTargets[i] != null)
                    {
                        (TutorialTargets[i] as TutorialStatusEffectRepresentation).Blink();
                    }
                }
            }
        }
    }
}
