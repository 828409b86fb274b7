/*
 * Drives one row of a friend list as a small state machine over the friend's relationship state.
 * SetState runs the exit action of the old state and then the entry action of the new one, which
 * shows the buttons and wires their click handlers. Update polls the Friend object every frame and
 * switches state when it differs, so server callbacks only need to change the Friend's state. For
 * friends it also periodically switches the help button between a label and a cooldown timer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FriendListItemScript : MonoBehaviour
{
	[SerializeField]
	private Text NameText;
	[SerializeField]
	private Button AcceptButton;
	[SerializeField]
	private Text AcceptText;
	[SerializeField]
	private Button RejectButton;
	[SerializeField]
	private Text PendingText;
	[SerializeField]
	private Button FullButton;

	/// <summary>
	/// Nullable and null until InitObject runs, so the first SetState has no exit action to run.
	/// </summary>
	private FriendState? State;
	private Friend Friend;

	public void InitObject(Friend friend)
	{
		Friend = friend;

		if(NameText)
		{
			NameText.text = friend.Name;
		}

		if(PendingText)
		{
			PendingText.text = TextManager.GetText("PendingFriendRequest");
		}

		SetState(Friend.State);
	}

	private void SetState(FriendState? state)
	{
		ExitAction(State);
		State = state;
		EntryAction(State);
	}

	private void EntryAction(FriendState? state)
	{
		switch(state)
		{
			case FriendState.NOT_FRIEND:
				{
					if(AcceptText)
					{
						AcceptText.text = TextManager.GetText("InvitePlayerButton");
					}
					if(AcceptButton)
					{
						AcceptButton.gameObject.SetActive(true);
						// Listeners are cleared before adding, so re-entering a state does not
						// stack handlers. AcceptButton is shared by three states with different
						// actions.
						AcceptButton.onClick.RemoveAllListeners();
						AcceptButton.onClick.AddListener(InvitePlayer);
					}
				}
				break;
			case FriendState.INCOMING_REQUEST:
				{
					if(AcceptText)
					{
						AcceptText.text = TextManager.GetText("AcceptPlayerButton");
					}
					if(AcceptButton)
					{
						AcceptButton.gameObject.SetActive(true);
						AcceptButton.onClick.RemoveAllListeners();
						AcceptButton.onClick.AddListener(AcceptPlayer);
					}
					if(RejectButton)
					{
						RejectButton.gameObject.SetActive(true);
						RejectButton.onClick.RemoveAllListeners();
						RejectButton.onClick.AddListener(RejectPlayer);
					}
				}
				break;
			case FriendState.OUTGOING_REQUEST:
				{
					if(PendingText)
					{
						PendingText.gameObject.SetActive(true);
					}
				}
				break;
			case FriendState.FRIEND:
				{
					if(FullButton)
					{
						FullButton.gameObject.SetActive(true);
						FullButton.onClick.RemoveAllListeners();
						FullButton.onClick.AddListener(OpenDialog);
					}

					if(AcceptButton)
					{
						AcceptButton.gameObject.SetActive(true);
						AcceptButton.onClick.RemoveAllListeners();
						AcceptButton.onClick.AddListener(HelpFriend);
					}

					// Sets the button text and interactable state at once instead of waiting for
					// the next periodic refresh.
					UpdateFriendTexts();
				}
				break;
			default:
				break;
		}
	}

	private void ExitAction(FriendState? state)
	{
		switch(state)
		{
			case FriendState.NOT_FRIEND:
				{
					if(AcceptButton)
					{
						AcceptButton.gameObject.SetActive(false);
					}
				}
				break;
			case FriendState.INCOMING_REQUEST:
				{
					if(AcceptButton)
					{
						AcceptButton.gameObject.SetActive(false);
					}
					if(RejectButton)
					{
						RejectButton.gameObject.SetActive(false);
					}
				}
				break;
			case FriendState.OUTGOING_REQUEST:
				{
					if(PendingText)
					{
						PendingText.gameObject.SetActive(false);
					}
				}
				break;
			case FriendState.FRIEND:
				{
					if(FullButton)
					{
						FullButton.gameObject.SetActive(false);
					}

					if(AcceptButton)
					{
						// Restores interactable because UpdateFriendTexts may have disabled it
						// during a cooldown, and the same button is reused by other states.
						AcceptButton.interactable = true;
						AcceptButton.gameObject.SetActive(false);
					}
				}
				break;
			default:
				break;
		}
	}

	private void InvitePlayer()
	{
		ServerCommunication.Instance.InvitePlayer(Friend.Guuid, (www, handle) =>
			{
				// When the callback runs, the local state changes and Update switches the row on
				// its next frame; the whole list is then refetched.
				Friend.SetState(FriendState.OUTGOING_REQUEST);
				CommunityGameState.Instance.FetchFriendList();
			});
	}

	private void AcceptPlayer()
	{
		ServerCommunication.Instance.AcceptPlayer(Friend.Guuid, (www, handle) =>
			{
				Friend.SetState(FriendState.FRIEND);
				CommunityGameState.Instance.FetchFriendList();
			});
	}

	private void RejectPlayer()
	{
		ServerCommunication.Instance.RejectPlayer(Friend.Guuid, (www, handle) =>
			{
				Friend.SetState(FriendState.NOT_FRIEND);
				CommunityGameState.Instance.FetchFriendList();
			});
	}

	private void Update()
	{
		FriendState? thisState = Friend.State;

		if(thisState != State)
		{
			SetState(thisState);
		}

		// Throttles the cooldown text refresh instead of redoing it every frame.
		if(GameLogic.Periodic(0.5f, 0.2f))
		{
			if(State == FriendState.FRIEND)
			{
				UpdateFriendTexts();
			}
		}
	}

	private void UpdateFriendTexts()
	{
		// Help is available when there is no next-help time or that time has passed. Otherwise the
		// remaining time is shown and the button is disabled with no fade. For example, 90 seconds
		// left gives SecondsToTimer(90).
		if(!Friend.TimeToNextHelp.HasValue || (GameLogic.Instance.GetTimeOnServer() >= Friend.TimeToNextHelp.Value))
		{
			if(AcceptText)
			{
				AcceptText.text = TextManager.GetText("HelpFriendButton");
			}
			if(AcceptButton)
			{
				UIManager.Instance.SetButtonFadeDuration(AcceptButton.gameObject, 0.1f);
				AcceptButton.interactable = true;
			}
		}
		else
		{
			if(AcceptText)
			{
				AcceptText.text = UIManager.SecondsToTimer((int)(Friend.TimeToNextHelp.Value - GameLogic.Instance.GetTimeOnServer()).TotalSeconds);
			}
			if(AcceptButton)
			{
				UIManager.Instance.SetButtonFadeDuration(AcceptButton.gameObject, 0);
				AcceptButton.interactable = false;
			}
		}
	}

	private void HelpFriend()
	{
		ServerCommunication.Instance.HelpFriend(Friend.Guuid, (www, handle) =>
			{
				// The result goes to the shared game state together with this friend and the raw
				// response.
				CommunityGameState.Instance.OnHelpedFriend(Friend, www, handle);
			});
	}

	private void OpenDialog()
	{
		MainMenuLogic.Instance.OpenFriendDialog(Friend);
	}
}
