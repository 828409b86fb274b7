/*
 * Wraps chat messages held as SimpleJSON objects and keeps a list of them for each conversation.
 * ChatMessage reads the text, id, sender guuid and name from its JSON on every access. It also
 * turns the ts field, given in Unix seconds and shifted by a server offset, into a timestamp.
 * MissionChatMessage replaces those fields with a fixed text, id 0, guuid "0" and a localised
 * sender name. ChatDirectMessages and ChatGroupMessages append messages as they arrive and keep a
 * cursor, so GetMessages can return only the messages added since the previous read.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;


public class ChatFrom{
    private JSONClass json;

    public ChatFrom()
    {
        
    }
}


public class MissionChatMessage: ChatMessage
{
    private string _text;
    

    public MissionChatMessage(string text){
        _text = text;
        type = ChatMessageType.MISSION;
    }

    public override string text
    {
        get { return _text; }
    }

    public override int id
    {
        get { return 0; }
    }

    public override string guuid
    {
        get { return "0";}
    }

    public override string name{
        get
        {
            return TextManager.GetText("chatByMission");
        }
    }
}

public class ChatMessage
{
    private JSONClass json;
    public DateTime? timestamp;
    public ChatMessageType type;
    public int order = 0;

    public ChatMessage()
    {
        
    }

    public ChatMessage(JSONClass json, ChatMessageType type = ChatMessageType.GENERAL, int secondsAheadFromServer = 0)
    {
        this.json = json;
        this.type = type;

        long unixTimeStamp;
        // ts must be present and must parse as a long; otherwise timestamp stays null. A ts of
        // 1000 with secondsAheadFromServer 5 is converted as 1005.
        if (this.json["ts"] != null && long.TryParse(this.json["ts"].Value, out unixTimeStamp))
        {
            timestamp = Extensions.FromUnixTime(unixTimeStamp + secondsAheadFromServer);
        }
    }

    public virtual string text
    {
        get { return json["m"].Value; }
    }

    public virtual int id
    {
        get { return json["id"].AsInt; }
    }

    public virtual string guuid
    {
        get { return json["from"]["guuid"].Value; }
    }

    public virtual string name
    {
        get { return json["from"]["name"].Value; }
    }

}

public class ChatDirectMessages{
    List<ChatMessage> messages = new List<ChatMessage>();
    int cursor = 0;
    public bool hasNewMessages = false;

    public ChatDirectMessages(JSONClass json)
    {

    }

    public void AddMessages(JSONArray messages, int secondsAheadFromServer = 0)
    {
        for (int i = 0; i < messages.Count; i++)
        {
            // Every direct message is tagged FRIEND, whatever its JSON holds.
            this.messages.Add(new ChatMessage(messages[i].AsObject, ChatMessageType.FRIEND, secondsAheadFromServer));
        }
    }

    /// <summary>
    /// Returns the id of the last message appended, or -1 when the list is empty.
    /// </summary>
    public int getHighestId()
    {
        if (messages.Count > 0)
        {
            return messages[messages.Count - 1].id;
        }
        return -1;
    }

	public List<ChatMessage> GetMessages(bool newOnly = false, int max = 0)
	{
		List<ChatMessage> returnValue;
		
		if (newOnly)
		{
			// Everything from the cursor to the end is new, and the cursor then moves to the end.
			// With 5 messages and cursor 3, this returns messages 3 and 4 and sets the cursor to
			// 5.
			var start = cursor;
			cursor = messages.Count;
			returnValue = messages.GetRange(start, messages.Count - start);
		}
		else
		{
			cursor = messages.Count;
			// The live list itself is returned, not a copy. The cursor still advances, so a later
			// newOnly call skips these messages.
			returnValue = messages;
		}

		if (max > 0 && returnValue.Count > max)
		{
			// Keeps the newest max entries: 10 results with max 3 return the last 3. A max of 0 or
			// less means no limit.
			returnValue = returnValue.GetRange(returnValue.Count - max, max);
		}

		return returnValue;
	}

    public bool GetHasNewMessages()
    {
        return hasNewMessages;
    }
}

public class ChatGroupMessages{
    List<ChatMessage> messages = new List<ChatMessage>();
    int cursor = 0;
    JSONClass json;

    public ChatGroupMessages(JSONClass json)
    {
        this.json = json;
    }

    public void AddMessages(JSONArray messages, int secondsAheadFromServer)
    {
        for (int i = 0; i < messages.Count; i++)
        {
            // groupType is read from the constructor's JSON for each message. "global" maps to
            // GENERAL and any other value maps to GROUP.
            this.messages.Add(new ChatMessage(messages[i].AsObject,
                                             groupType == "global" ? ChatMessageType.GENERAL : ChatMessageType.GROUP, 
                                             secondsAheadFromServer));
        }
    }

	/// <summary>
	/// Uses the same cursor and max rules as the direct-message list.
	/// </summary>
	public List<ChatMessage> GetMessages(bool newOnly = false, int max = 0)
	{
		List<ChatMessage> returnValue;
		
		if (newOnly)
		{
			var start = cursor;
			cursor = messages.Count;
			returnValue = messages.GetRange(start, messages.Count - start);
		}
		else
		{
			cursor = messages.Count;
			returnValue = messages;
		}

		if (max > 0 && returnValue.Count > max)
		{
			returnValue = returnValue.GetRange(returnValue.Count - max, max);
		}

		return returnValue;
	}

    /// <summary>
    /// Read again from the constructor's JSON on every access.
    /// </summary>
    public string groupType
    {
        get { return json["groupType"].Value; }
    }
}
