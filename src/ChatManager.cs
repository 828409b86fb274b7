/*
 * Holds one process-wide store of polled chat messages, in per-group collections keyed by group id
 * and per-conversation collections keyed by the other player's guuid. Parse reads one poll reply.
 * It creates a collection the first time a key appears and appends that reply's messages to it. It
 * flags conversations where the other player spoke, records lastIndex and schedules the next poll.
 * GetMixedMessages and GetDirectMessages then read the collections back, the former merging them
 * by message id. Instance creates the store lazily on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SimpleJSON;
using UnityEngine;

// Keeps the chat messages polled by GameLogic ("ChatGetMessages"). The reply:
// {lastIndex, syst:{incomingFriendRequests}, groups:[{groupId, groupType, messages:[m]}], direct:[{guuid, messages:[m]}]},
// where m = {id, ts, m, from:{guuid, name}}, ids counting up across all messages, and direct[].guuid the other player.
public class ChatManager
{
    /// <summary>
    /// Seconds between polls, e.g. LastChatPollTime 12.0 gives NextChatPollTime 15.0.
    /// </summary>
    private const float POLL_INTERVAL = 3f;

    private static ChatManager _Instance;

    public int ChatHandle = -1;
    public int ChatCursor = 0;
    /// <summary>
    /// Replaced by each reply's lastIndex; kept as it was when a reply leaves it out.
    /// </summary>
    public int LastIndex = 0;
    public float LastChatPollTime = 0f;
    public float NextChatPollTime = 0f;

    /// <summary>
    /// A group's collection is built from the first group object seen for its id and reused by
    /// later replies.
    /// </summary>
    private Dictionary<string, ChatGroupMessages> GroupMessages = new Dictionary<string, ChatGroupMessages>();
    private Dictionary<string, ChatDirectMessages> DirectMessages = new Dictionary<string, ChatDirectMessages>();

    public static ChatManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new ChatManager();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Parse sets this to true when any direct message comes from the other player, and never sets
    /// it back to false.
    /// </summary>
    public bool HasNewDirectMessages { get; set; }

    // Stores the messages of a reply and hands the reply (with its "syst" part) to handleCustomMessages; false on a bad reply.
    public bool Parse(WWW www, Action<JSONClass> handleCustomMessages)
    {
        JSONClass json;
        try
        {
            // An error reply gives null. Anything Parse or AsObject throws is caught, so both
            // cases return false before any message is stored.
            json = www.error == null ? JSON.Parse(www.text).AsObject : null;
        }
        catch (Exception)
        {
            return false;
        }
        if (json == null)
        {
            return false;
        }

        // Whole seconds by which the local UTC clock leads GetTimeOnServer, e.g. 10 when local
        // reads 12:00:10 and the server 12:00:00. It is negative when the local clock is behind.
        int secondsAheadFromServer = (int)(DateTime.UtcNow - GameLogic.Instance.GetTimeOnServer()).TotalSeconds;

        if (json["groups"] != null)
        {
            JSONArray groups = json["groups"].AsArray;
            for (int i = 0; i < groups.Count; i++)
            {
                JSONClass group = groups[i].AsObject;
                ChatGroupMessages messages;
                if (!GroupMessages.TryGetValue(group["groupId"].Value, out messages))
                {
                    messages = GroupMessages[group["groupId"].Value] = new ChatGroupMessages(group);
                }
                messages.AddMessages(group["messages"].AsArray, secondsAheadFromServer);
            }
        }

        if (json["direct"] != null)
        {
            JSONArray direct = json["direct"].AsArray;
            for (int i = 0; i < direct.Count; i++)
            {
                JSONClass conversation = direct[i].AsObject;
                string guuid = conversation["guuid"].Value;
                ChatDirectMessages messages;
                if (!DirectMessages.TryGetValue(guuid, out messages))
                {
                    messages = DirectMessages[guuid] = new ChatDirectMessages(conversation);
                }
                JSONArray newMessages = conversation["messages"].AsArray;
                messages.AddMessages(newMessages, secondsAheadFromServer);
                for (int j = 0; j < newMessages.Count; j++)
                {
                    // Only messages sent by the other player raise the flags; the local player's
                    // own lines in the conversation leave them unchanged.
                    if (newMessages[j]["from"]["guuid"].Value == guuid)
                    {
                        messages.hasNewMessages = true;
                        HasNewDirectMessages = true;
                    }
                }
            }
        }

        if (json["lastIndex"] != null)
        {
            LastIndex = json["lastIndex"].AsInt;
        }
        // Anchored to LastChatPollTime rather than to the time the reply arrived.
        NextChatPollTime = LastChatPollTime + POLL_INTERVAL;

        // Runs only after the messages are stored. A null handler here throws after the state has
        // already been updated.
        handleCustomMessages(json);
        return true;
    }

    // The group messages (and the direct ones unless withDirectMessages is false) in the order the server sent them.
    public List<ChatMessage> GetMixedMessages(ChatFilter filter, bool newOnly, int max, bool withDirectMessages = true)
    {
        List<ChatMessage> result = new List<ChatMessage>();
        foreach (ChatGroupMessages messages in GroupMessages.Values)
        {
            result.AddRange(messages.GetMessages(newOnly));
        }
        if (withDirectMessages)
        {
            foreach (ChatDirectMessages messages in DirectMessages.Values)
            {
                result.AddRange(messages.GetMessages(newOnly));
            }
        }

        result = result.OrderBy(m => m.id).ToList();
        // Keeps the newest max messages; max of zero or less means no limit. E.g. 80 messages with
        // max 50 keep indexes 30..79.
        if (max > 0 && result.Count > max)
        {
            result = result.GetRange(result.Count - max, max);
        }
        return result;
    }

    /// <summary>
    /// The conversation's own GetMessages applies newOnly and max. An unknown guuid gives a new
    /// empty list.
    /// </summary>
    public List<ChatMessage> GetDirectMessages(string guuid, bool newOnly, int max)
    {
        ChatDirectMessages messages;
        if (DirectMessages.TryGetValue(guuid, out messages))
        {
            return messages.GetMessages(newOnly, max);
        }
        return new List<ChatMessage>();
    }

    /// <summary>
    /// Deletes every span from &lt; to the next &gt;, e.g. "&lt;b&gt;Hi&lt;/b&gt;" becomes "Hi". A
    /// &lt; with no closing &gt; is left in place.
    /// </summary>
    public static string StripTags(string text)
    {
        return Regex.Replace(text, "<[^>]*>", string.Empty);
    }
}
