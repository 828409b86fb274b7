/*
 * Draws a random ability resource type, with chances proportional to seven weights given in a
 * fixed type order.
 */
using UnityEngine;

public class AbilityResourceDistribution : IAbilityResourceDistribution
{
    private static readonly AbilityResource[] Types = { AbilityResource.RED, AbilityResource.YELLOW, AbilityResource.GREEN, AbilityResource.BLUE, AbilityResource.PURPLE, AbilityResource.COLOURLESS, AbilityResource.AP };
    private float[] Weights;

    public AbilityResourceDistribution(float red, float yellow, float green, float blue, float purple, float colourless, float ap)
    {
        Weights = new float[] { red, yellow, green, blue, purple, colourless, ap };
    }

    public AbilityResource Draw(Battle battle)
    {
        float total = 0;
        foreach (float weight in Weights) { total += weight; }
        float value = Random.value * total;
        AbilityResource drawn = AbilityResource.NONE;
        // Subtracts each weight from the roll and keeps the last type with a positive weight that
        // it reaches. Weights red 1, yellow 0 and green 3 with a roll of 2 give GREEN; all-zero
        // weights give NONE.
        for (int i = 0; i < Weights.Length && value >= 0; i++)
        {
            if (Weights[i] > 0) { drawn = Types[i]; }
            value -= Weights[i];
        }
        return drawn;
    }
}
