/*
 * Holds one player's guuid, name and optional next-help time; State is set separately. Update
 * merges another instance and keeps the existing values wherever the other has null.
 */
using System;
using SimpleJSON;

// A player the server sent (GetFriends, SearchPlayers): {guuid, name, nextHelp?}. The list it came in gives its State.
public class Friend
{
	public Friend(string guuid, string name, DateTime? timeToNextHelp)
	{
		Guuid = guuid;
		Name = name;
		TimeToNextHelp = timeToNextHelp;
	}

	public string Guuid { get; private set; }
	public string Name { get; private set; }
	public FriendState? State { get; private set; }
	public DateTime? TimeToNextHelp { get; private set; }

	public static Friend FromJSON(JSONClass json)
	{
		DateTime? timeToNextHelp = null;
		if (json["nextHelp"] != null)
		{
			// nextHelp comes as Unix time in string form; long.Parse throws on a non-numeric
			// value.
			timeToNextHelp = long.Parse(json["nextHelp"].Value).FromUnixTime();
		}
		return new Friend(json["guuid"].Value, json["name"].Value, timeToNextHelp);
	}

	public void Update(Friend newFriend)
	{
		Name = newFriend.Name ?? Name;
		State = newFriend.State ?? State;
		TimeToNextHelp = newFriend.TimeToNextHelp ?? TimeToNextHelp;
	}

	public void SetState(FriendState state)
	{
		State = state;
	}

	public void SetTimeToNextHelp(DateTime timeToNextHelp)
	{
		TimeToNextHelp = timeToNextHelp;
	}
}
