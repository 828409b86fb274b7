/// <summary>
/// Base for one conversation step: the manager waits until ReadyToStart, calls Start once, then
/// polls IsDone before moving on.
/// </summary>
public abstract class ConversationElement : IRequiresAssetBundles
{
	protected ConversationElement()
	{

	}

	public abstract bool ReadyToStart();

	public abstract void Start();

	public abstract bool IsDone();

	public virtual void GetRequiredAssetBundles (RequiredAssetBundles requiredAssetBundles)
	{

	}
}
