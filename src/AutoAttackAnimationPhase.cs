/// <summary>
/// Auto-attack phases are numbered from 1, so the default value 0 names no phase.
/// </summary>
public enum AutoAttackAnimationPhase
{
	ANIMATION = 1, FIRE = 2, READY = 3
}
