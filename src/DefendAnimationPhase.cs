/// <summary>
/// Defend phases numbered 1 to 3; no member has value zero.
/// </summary>
public enum DefendAnimationPhase
{
	ANIMATION = 1, FIRE = 2, READY = 3
}
