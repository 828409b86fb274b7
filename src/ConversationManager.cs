/*
 * Singleton queue that plays conversation steps in order: StartConversation appends a
 * conversation's steps, and repeated Update calls start them one at a time. One Update advances
 * through every step that finishes at once, and stops when the active step is still running, the
 * next is not ready, or the queue is empty. StopConversation drops all steps and hides the dialog.
 */
using System.Collections.Generic;

public class ConversationManager
{
	private Queue<ConversationElement> ConversationElements = new Queue<ConversationElement>();

	private static ConversationManager _Instance;

	public static ConversationManager Instance {
		get {
			if (_Instance == null) {
				_Instance = new ConversationManager ();
			}
			return _Instance;
		}
	}

	private ConversationElement ActiveConversationElement;

	/// <summary>
	/// Appends rather than replaces, so a conversation started during another plays after it.
	/// </summary>
	public void StartConversation(Conversation conversation)
	{
		if (conversation == null)
			return;
		List<ConversationElement> elements = conversation.GetElements ();
		for (int i = 0; i < elements.Count; i++) {
			this.ConversationElements.Enqueue (elements [i]);
		}
	}

	public void Update()
	{
		while(true)
		{
			if(ActiveConversationElement != null)
			{
				if(ActiveConversationElement.IsDone())
				{
					ActiveConversationElement = null;
				}
				else
				{
					break;
				}
			}

			if(ActiveConversationElement == null)
			{
				if(ConversationElements.Count > 0)
				{
					// Only the head of the queue is checked, so a step that is not ready blocks
					// all later ones until a later Update.
					if(ConversationElements.Peek().ReadyToStart())
					{
						ActiveConversationElement = ConversationElements.Dequeue();
						// If the step is done right after Start, the loop starts the next one in
						// the same call.
						ActiveConversationElement.Start();
					}
					else
					{
						break;
					}
				}
				else
				{
					break;
				}
			}

		}
	}

	public bool HasPendingConversationElements()
	{
		return this.ActiveConversationElement != null || this.ConversationElements.Count > 0;
	}

	public void StopConversation()
	{
		ActiveConversationElement = null;
		ConversationElements.Clear ();
		ConversationDialog.Hide ();
	}
}
