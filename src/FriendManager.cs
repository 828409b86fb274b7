using System.Collections.Generic;

// One Friend object per player, so that the list items showing a player follow every change of it.
public class FriendManager
{
	Dictionary<string, Friend> GuuidToFriend = new Dictionary<string, Friend>();

	public static FriendManager Instance { get { return GameLogic.Instance.FriendManager; } }

	public Friend AddFriend(Friend friend)
	{
		Friend outFriend;

		if (GuuidToFriend.TryGetValue(friend.Guuid, out outFriend))
		{
			outFriend.Update(friend);
			return outFriend;
		}

		GuuidToFriend[friend.Guuid] = friend;
		return friend;
	}
}
