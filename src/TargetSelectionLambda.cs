/// <summary>
/// Delegate picking a Creature from an AIContext alone.
/// </summary>
public delegate Creature TargetSelectionLambda(AIContext context);
