/*
 * Tutorial step control and damage totals. A battle counts as the tutorial when its mission's name
 * key is "Tutorial". SetTutorialStep first tears down the UI of the step being left, then sets up
 * the conversation and highlight of the new step. Damage taken by heroes is summed so it can be
 * reported as a percentage at the end of an arena battle.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/**
 * General utility methods for the Battle.
 */
public partial class Battle
{
    public bool IsInTutorial()
    {
        return Mission.GetNameKey() == "Tutorial";
    }

    public bool IsInTutorialStep(int step)
    {
        return IsInTutorial() && TutorialStep == step;
    }

    /// <summary>
    /// Leaving step 1 or 5 hides the dialog, and leaving step 1, 3 or 5 removes the button
    /// highlight those steps added. Steps 2, 4, 6 and any other number have no setup, so moving to
    /// them only clears what the old step showed.
    /// </summary>
    private void SetTutorialStep(int step)
    {
        switch (TutorialStep)
        {
            case 1:
                ConversationDialog.Hide();
                ToggleTutorialButtonHighlight(0, false);
                break;
            case 3:
                ToggleTutorialButtonHighlight(0, false);
                break;
            case 5:
                ConversationDialog.Hide();
                ToggleTutorialButtonHighlight(1, false);
                break;
        }

        TutorialStep = step;

        switch (step)
        {
            case 1:
                ConversationManager.Instance.StartConversation(
                    new Conversation(
                        new ConversationLine(TextManager.GetText("TutorialStep1"), ConversationSide.LEFT, false),
                        new ConversationShow(false)));
                ToggleTutorialButtonHighlight(0, true);
                break;
            case 2:
                break;
            case 3:
                ToggleTutorialButtonHighlight(0, true);
                break;
            case 4:
                break;
            case 5:
                ConversationManager.Instance.StartConversation(
                    new Conversation(
                        new ConversationLine(TextManager.GetText("TutorialStep5"), ConversationSide.LEFT, false),
                        new ConversationPrefab("prefabs/UI/Conversation/BattleTutorialImage", true),
                        new ConversationShow(false)));
                ToggleTutorialButtonHighlight(1, true);
                break;
            case 7:
                ConversationManager.Instance.StartConversation(
                    new Conversation(
                        new ConversationLine(TextManager.GetText("TutorialStep7"), ConversationSide.LEFT, false),
                        new ConversationShow(true)));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Button 0 is highlighted in steps 1 and 3, and button 1 in step 5. A missing highlight child
    /// is skipped.
    /// </summary>
    private void ToggleTutorialButtonHighlight(int index, bool isActive)
    {
        Transform highlight = BattleLogic.Instance.AbilityButtons[index].transform.FindChild("IconBackground/Highlight");
        if (highlight)
        {
            highlight.GetComponent<Image>().enabled = isActive;
            highlight.GetComponent<Animation>().enabled = isActive;
        }
    }

    public void RecordHeroDamage(float damage)
    {
        TotalDamageTaken += damage;
    }

    /// <summary>
    /// Damage as a percentage of starting hit points, with the divisor held at 1 or more so a zero
    /// total cannot divide by zero. E.g. 450 damage against 1500 hit points gives 30. The result
    /// exceeds 100 when damage exceeds the starting total.
    /// </summary>
    public float GetHeroDamagePercentage()
    {
        return 100 * TotalDamageTaken / Mathf.Max(1f, InitialTotalHitpoints);
    }
}
