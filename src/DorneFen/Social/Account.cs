/*
 * Keeps the player's chosen display name in PlayerPrefs and gates social features on it.
 * EnterSocial opens the name dialog only when no name is stored; otherwise it runs the success
 * callback at once.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Events;

namespace DorneFen.Social
{
	class Account
	{
		public Account()
		{
			
		}

		public static void EnterSocial(UnityAction onSuccess, UnityAction onCancel = null)
		{
			if(GetChosenName() == null)
			{
				GenericDialogs.ShowEnterNameDialog(onSuccess, onCancel);
			}
			else
			{
				onSuccess();
			}
		}
			
		public static string GetChosenName()
		{
			if(PlayerPrefs.HasKey("ChosenName"))
			{
				return PlayerPrefs.GetString("ChosenName");
			}
			return null;
		}

		public static void SetChosenName(string chosenName)
		{
			PlayerPrefs.SetString("ChosenName", chosenName);
			// Save writes the prefs to disk immediately instead of leaving the write to Unity's
			// own flush.
			PlayerPrefs.Save();
		}

		public static string GetGooglePlayName()
		{
			if(PlayerPrefs.HasKey("GPGUserName"))
			{
				return PlayerPrefs.GetString("GPGUserName");
			}
			return null;
		}
	}
}
