/*
 * Keeps the player's save as a JSON tree that is fetched from and posted to the game server
 * through ServerCommunication and handed to GameLogic. Load registers LoadGameResult as the static
 * OnLoadGame callback and stores the request handle. A matching reply either starts a first-time
 * game or loads the tree, then enables saving and signals GameLogic. A failed reply shows a dialog
 * whose OK button calls Load again. Save takes a fresh tree from GameLogic and posts it without
 * waiting for a reply.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using SimpleJSON;

public delegate void GenericDelegate(WWW w, int handle );

public class SaveGameManager
{

    // Whether the save is saved as a local file, or on the server.
    private const bool SAVE_IS_LOCAL = false;
    private const string LOCAL_SAVE_PATH = "saves";
    private const string LOCAL_SAVE_NAME = "save.json";

    public const bool IGNORE_HASH = false;

    // NEVER. EVER. EVER. TOUCH. THIS. OR. ALL. SAVES. WILL. GO. KABOOM.
    public const string PRESALT = "Natrium Chloride";
    // NEVER. EVER. EVER. TOUCH. THIS. OR. ALL. SAVES. WILL. GO. KABOOM.
    public const string SALT = "Available in many wondrous colours [citation needed].";

    // The JSON representation of the save game.
    public JSONNode SaveGame;

    /// <summary>
    /// Handle of the latest load request, -1 before Load runs; LoadGameResult ignores replies that
    /// carry any other handle.
    /// </summary>
    public int LoadHandle = -1;

    // Loads the save file
    public void Load()
    {
        // Plain assignment replaces any earlier handlers on the static event.
        OnLoadGame = LoadGameResult;
        LoadHandle = ServerCommunication.Instance.LoadGame(OnLoadGame);
    }

    private String GetSavePath()
    {
        return Path.Combine(Application.persistentDataPath, LOCAL_SAVE_PATH);
    }

    private String GetSavePathAndName()
    {
        return Path.Combine(GetSavePath(), LOCAL_SAVE_NAME);
    }

    /// <summary>
    /// With no file a first-time game starts; either way saving is enabled afterwards.
    /// </summary>
    private void LoadLocal()
    {
        String filename = GetSavePathAndName();
        if (File.Exists(filename))
        {
            String fileText = File.ReadAllText(filename);
            JSONNode root = JSON.Parse(fileText);
            GameLogic.Instance.LoadFromJSON(root);
        }
        else
        {
            GameLogic.Instance.InitFirstTime();
        }
        GameLogic.Instance.CanSaveGame = true;
        GameLogic.Instance.OnLoadedSavegame();
    }

    public void LoadGameResult(WWW w, int handle)
    {
        if (handle == LoadHandle && w.error == null && w.text != null && w.text != string.Empty)
        {
            JSONNode root = JSONNode.Parse(w.text);
            if (root["firstTime"].AsBool)
            {
                GameLogic.Instance.InitFirstTime();
            }
            else
            {
                SaveGame = root;
                GameLogic.Instance.LoadFromJSON(SaveGame);
            }
            GameLogic.Instance.CanSaveGame = true;
            GameLogic.Instance.OnLoadedSavegame();
        }
        else if (handle == LoadHandle)
        {
            // The retry through Load takes a new handle, so a late reply to the failed request is
            // ignored.
            GenericDialogs.ShowGenericOKDialog(
                TextManager.GetText("ConnectionError", string.Empty),
                TextManager.GetText("ConnectionErrorOk", string.Empty),
                () => {
                    Load();
                });
        }
    }

    // Deprecated: resetting resulted in losing ascension data, so this does nothing.
    public void Reset()
    {
    }

    public void Save()
    {
        SaveGame = GameLogic.Instance.SaveToJSON();

        ServerCommunication.Instance.SaveGame(SaveGame);
    }

    public static event GenericDelegate OnLoadGame;

    /// <summary>
    /// Returns the lowercase hex MD5 digest, two characters per byte, so the result is always 32
    /// characters; the input bytes come from Encoding.Default.
    /// </summary>
    public static string HashString(string input)
    {
        MD5 md5Hash = MD5.Create();
        byte[] hash = md5Hash.ComputeHash(Encoding.Default.GetBytes(input));

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("x2"));
        }

        return sb.ToString();
    }
}
