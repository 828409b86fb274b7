/*
 * Conversation step that sets the dialog side and shows a localized line, and counts as finished
 * as soon as it has started.
 */
using UnityEngine;

public class ConversationLine : ConversationElement
{
	private ConversationSide Side;
	private string TextKey;
	private bool IsAdditive;

    public ConversationLine(string textKey, ConversationSide side = ConversationSide.LEFT, bool isAdditive = false)
	{
		this.TextKey = textKey;
		this.Side = side;
        this.IsAdditive = isAdditive;
	}

	public override bool ReadyToStart ()
	{
		return true;
	}

	public override void Start ()
	{
		ConversationDialog.SetSide (Side);
        // Text is looked up by key with an empty-string fallback, and the additive flag is passed
        // to the dialog unchanged.
        ConversationDialog.AddLine(TextManager.GetText(TextKey, string.Empty), IsAdditive);
	}

	public override bool IsDone ()
	{
		return true;
	}
}
