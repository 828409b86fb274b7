/*
 * Builds reusable modal dialogs: a message with one confirm button, a message with confirm and
 * cancel buttons, and a text entry prompt, plus a name registration flow built on that prompt.
 * Each button gets one listener that first clears the dialog's button listeners and closes the
 * dialog, and only then runs the caller's callback, so a callback can open another dialog.
 * ShowEnterNameDialog sends the entered name to the server and reopens itself after an error
 * message or a failed request.
 */
using System;
using DorneFen.Social;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SimpleJSON;

public class GenericDialogs
{
	public static void ShowGenericOKDialog(string description, string confirmText = "", UnityAction confirmCall = null)
	{
		OpenDialog(description);

		// An empty confirm label, the default, is replaced by the localized Confirm text.
		if (confirmText.Equals(string.Empty))
		{
			confirmText = TextManager.GetText("Confirm");
		}
		UIManager.Instance.SetCanvasText("GenericDialogCenterConfirm/Text", confirmText);
		
		// Both message variants share GenericDialog, so this one shows the single centered button
		// and hides the confirm/cancel pair.
		UIManager.Instance.EnableObject(UIManager.Instance.Find("GenericDialogCenterConfirm"), true);
		UIManager.Instance.EnableObject(UIManager.Instance.Find("GenericDialogCancelConfirmButtons"), false);
		
		Button confirmButton = UIManager.Instance.Find("GenericDialogCenterConfirm").GetComponent<Button>();

		// Delegates combined with += run in order, so this cleanup runs before confirmCall, and
		// the listeners are already cleared when the callback reopens a dialog and adds its own.
		UnityAction confirmCallLocal = () =>
		{
			confirmButton.onClick.RemoveAllListeners();
			MainMenuLogic.Instance.CloseDialog("GenericDialog");
		};

		if (confirmCall != null)
		{
			confirmCallLocal += confirmCall;
		}
		
		// Clearing before adding keeps handlers from an earlier showing of the shared button from
		// firing as well.
		confirmButton.onClick.RemoveAllListeners();
		confirmButton.onClick.AddListener(confirmCallLocal);
	}
	
	public static void ShowGenericCancelOKDialog(string description, string confirmText = "", string cancelText = "", UnityAction confirmCall = null, UnityAction cancelCall = null)
	{
		OpenDialog(description);
		
		if (confirmText.Equals(string.Empty))
		{
			confirmText = TextManager.GetText("Confirm");
		}
		if (cancelText.Equals(string.Empty))
		{
			cancelText = TextManager.GetText("Cancel");
		}
		UIManager.Instance.SetCanvasText("GenericDialogConfirm/Text", confirmText);
		UIManager.Instance.SetCanvasText("GenericDialogCancel/Text", cancelText);
		
		UIManager.Instance.EnableObject(UIManager.Instance.Find("GenericDialogCenterConfirm"), false);
		UIManager.Instance.EnableObject(UIManager.Instance.Find("GenericDialogCancelConfirmButtons"), true);
		
		Button confirmButton = UIManager.Instance.Find("GenericDialogConfirm").GetComponent<Button>();
		Button cancelButton = UIManager.Instance.Find("GenericDialogCancel").GetComponent<Button>();

		// Both handlers clear both buttons, so whichever one is pressed, neither button keeps a
		// handler from this showing.
		UnityAction confirmCallLocal = () =>
		{
			confirmButton.onClick.RemoveAllListeners();
			cancelButton.onClick.RemoveAllListeners();
			MainMenuLogic.Instance.CloseDialog("GenericDialog");
		};
		
		if (confirmCall != null)
		{
			confirmCallLocal += confirmCall;
		}
		
		confirmButton.onClick.RemoveAllListeners();
		confirmButton.onClick.AddListener(confirmCallLocal);
		
		
		UnityAction cancelCallLocal = () =>
		{
			confirmButton.onClick.RemoveAllListeners();
			cancelButton.onClick.RemoveAllListeners();
			MainMenuLogic.Instance.CloseDialog("GenericDialog");
		};
		
		if (cancelCall != null)
		{
			cancelCallLocal += cancelCall;
		}
		
		cancelButton.onClick.RemoveAllListeners();
		cancelButton.onClick.AddListener(cancelCallLocal);
	}
	
	/// <summary>
	/// Opens the shared GenericDialog and sets its message; both Show methods call this before they
	/// set up buttons.
	/// </summary>
	public static void OpenDialog(string description)
	{
		MainMenuLogic.Instance.OpenDialog("GenericDialog");
		UIManager.Instance.SetCanvasText("GenericDialogDescription",description);	
	}

    public static void ShowEnterNameDialog(UnityAction onSuccess, UnityAction onCancel)
    {
        // Prefills the field with the Google Play name, or with empty text when that is null.
        ShowGenericEnterTextDialog(TextManager.GetText("EnterYourName"), Account.GetGooglePlayName() ?? string.Empty, () =>
        {
            // Reads the entered text when confirm is pressed, after the prompt's own cleanup has
            // already closed it.
            string name = UIManager.Instance.Find("EnterTextInputField").GetComponent<InputField>().text;
            ServerCommunication.Instance.RegisterUserName(name, (WWW www, int handle) =>
            {
                bool success = false;
                bool answered = false;
                try
                {
                    // A reply with an error key shows that error, localized, and reopens the name
                    // dialog on OK. A reply with a success key stores the returned name as the
                    // chosen name.
                    JSONNode statusResult = JSON.Parse(www.text);
                    if (statusResult != null)
                    {
                        if (statusResult["error"] != null)
                        {
                            answered = true;
                            UnityAction destroyCallback = () =>
                            {
                                ShowEnterNameDialog(onSuccess, onCancel);
                            };
                            ShowGenericOKDialog(TextManager.GetText(statusResult["error"].Value), string.Empty, destroyCallback);
                        }
                        else if (statusResult["success"] != null)
                        {
                            Account.SetChosenName(statusResult["success"].Value);		
                            success = true;
                        }
                    }
                }
                catch (Exception)
                {
                    // No internet connection or the server is down probably.
                }
                // When no usable reply arrived, such as after a parse exception, a null parse
                // result or a reply with neither key, a connection error is shown whose button
                // reopens the name dialog.
                if (!success && !answered)
                {
                    UnityAction retryCallback = () =>
                    {
                        ShowEnterNameDialog(onSuccess, onCancel);
                    };
                    ShowGenericOKDialog(TextManager.GetText("ConnectionError", string.Empty), TextManager.GetText("ConnectionErrorOk", string.Empty), retryCallback);
                }
                // onSuccess runs only after a success reply.
                if (success && onSuccess != null)
                {
                    GameLogic.DebugLogWarning("EnterName onsuccess");
                    onSuccess();
                }
            });
        }, () =>
        {
            if (onCancel != null)
            {
                onCancel();
            }
        });
    }

    /// <summary>
    /// Uses the same button scheme as the generic dialogs, but the labels are always the localized
    /// Confirm and Cancel, and both handlers close EnterTextDialog.
    /// </summary>
    public static void ShowGenericEnterTextDialog(string title, string initialText = "", UnityAction confirmCall = null, UnityAction cancelCall = null)
    {

        MainMenuLogic.Instance.OpenDialog("EnterTextDialog");
        UIManager.Instance.Find("EnterTextInputField");

        UIManager.Instance.SetCanvasText("EnterTextDialogTitle", title);

        // Overwrites the field with initialText so text from an earlier use does not remain.
        UIManager.Instance.GetComponent<InputField>("EnterTextInputField").text = initialText;

        UIManager.Instance.SetCanvasText("EnterTextDialogConfirm/Text", TextManager.GetText("Confirm"));
        UIManager.Instance.SetCanvasText("EnterTextDialogCancel/Text", TextManager.GetText("Cancel"));

        Button confirmButton = UIManager.Instance.Find("EnterTextDialogConfirm").GetComponent<Button>();
        Button cancelButton = UIManager.Instance.Find("EnterTextDialogCancel").GetComponent<Button>();

        UnityAction confirmCallLocal = () =>
        {
            confirmButton.onClick.RemoveAllListeners();
            cancelButton.onClick.RemoveAllListeners();
            MainMenuLogic.Instance.CloseDialog("EnterTextDialog");
        };

        if (confirmCall != null)
        {
            confirmCallLocal += confirmCall;
        }

        confirmButton.onClick.RemoveAllListeners();
        confirmButton.onClick.AddListener(confirmCallLocal);


        UnityAction cancelCallLocal = () =>
        {
            confirmButton.onClick.RemoveAllListeners();
            cancelButton.onClick.RemoveAllListeners();
            MainMenuLogic.Instance.CloseDialog("EnterTextDialog");
        };

        if (cancelCall != null)
        {
            cancelCallLocal += cancelCall;
        }

        cancelButton.onClick.RemoveAllListeners();
        cancelButton.onClick.AddListener(cancelCallLocal);
    }
}
