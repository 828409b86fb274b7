/// <summary>
/// Maps a boolean check to SUCCESS or FAILURE, so a condition never returns ONGOING.
/// </summary>
public abstract class ConditionAINode : AINode
{
	protected abstract bool IsMet(AIContext context);

	public override AINodeStatus Tick(AIContext context)
	{
		return IsMet(context) ? AINodeStatus.SUCCESS : AINodeStatus.FAILURE;
	}
}
