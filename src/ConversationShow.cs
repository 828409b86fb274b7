/// <summary>
/// Conversation step that shows the dialog, optionally closing on click. It counts as done only
/// once the dialog is no longer active, which holds back the manager's queue.
/// </summary>
public class ConversationShow : ConversationElement
{
	private bool ClickToClose;

	public ConversationShow(bool clickToClose = true)
	{
		this.ClickToClose = clickToClose;
	}

	public override bool ReadyToStart ()
	{
		return true;
	}

	public override void Start ()
	{
		ConversationDialog.Show (ClickToClose);
	}

	public override bool IsDone ()
	{
		return !ConversationDialog.IsActive;
	}
}
