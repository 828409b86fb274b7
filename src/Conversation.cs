/*
 * Holds an ordered list of conversation steps that can be handed to the conversation queue, and
 * collects the asset bundles every step needs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Conversation : IRequiresAssetBundles
{
	private List<ConversationElement> Elements = new List<ConversationElement>();

	public Conversation(params ConversationElement[] elements)
	{
		for(int i = 0; i < elements.Length; i ++)
		{
			this.Elements.Add (elements[i]);
		}
	}

    public List<ConversationElement> GetElements()
    {
        // Returns a copy, so the caller can enqueue or alter the list without changing this
        // conversation.
        return new List<ConversationElement>(Elements);
    }

	public void GetRequiredAssetBundles (RequiredAssetBundles requiredAssetBundles)
	{
		for(int i = 0; i < Elements.Count; i ++)
		{
			// Each step adds its own bundles. Steps that need none fall back to the empty base
			// implementation.
			requiredAssetBundles.AddRequiredAssetBundles(Elements[i]);
		}
	}
}
