/*
 * Sends each game request to the server as an HTTP POST and reports the reply through a callback.
 * Each public request method builds a small JSON query and passes it to GenericSend. GenericSend
 * takes a new numeric handle, wraps the query in a header carrying the device id, version code,
 * game name and request type, and starts a coroutine. The coroutine posts the JSON as the form
 * field json, waits for the reply, calls the callback with the response and the same handle, and
 * then disposes the response. The handle is returned at once, so callers can match a later
 * callback to the request that caused it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Security.Cryptography;
using SimpleJSON;
using System.Collections.Generic;

public class ServerCommunication : MonoBehaviour 
{
    static ServerCommunication Inst;
    const string INTERNAL_NAME = "SciFiRPG";

    /// <summary>
    /// Resolves to the same address as SERVER_ADDRESS, so passing it as a path sends to the default
    /// endpoint.
    /// </summary>
    public static string PYTHON_SERVER_ADDRESS
    {
        get
        {
            return SERVER_ADDRESS;
        }
    }

    public static string SERVER_ADDRESS
    {
        get
        {
            // A non-empty GAME_SERVER_ADDRESS environment variable overrides both built-in
            // endpoints; otherwise debug builds use the test endpoint.
            string env = Environment.GetEnvironmentVariable("GAME_SERVER_ADDRESS");
            if (!string.IsNullOrEmpty(env)) return env;
            if (Debug.isDebugBuild)
            {
                // Use the full url to get around header / referer issues.
                return "https://test.game-server.example/rpg/q.php";
            }
            else
            {
                // Use the full url to get around header / referer issues.
                return "https://game-server.example/rpg/q.php";
            }
        }
    }



	/// <summary>
	/// Lazily finds an existing component in the scene or creates a GameObject holding one, and
	/// keeps it across scene loads; the coroutines that carry requests run on this object.
	/// </summary>
	public static ServerCommunication Instance 
    {
        get 
        {
            if (!Inst) 
            {
				Inst = UnityEngine.Object.FindObjectOfType(typeof(ServerCommunication)) as ServerCommunication;
				if (!Inst) 
                {
					var obj = new GameObject("ServerCommunication");
					Inst = obj.AddComponent<ServerCommunication>();
				}
				if (Inst) 
                {
					DontDestroyOnLoad (Inst);
				}
			}
			return Inst;
		}
	}

    public void Awake()
    {
    }

    /// <summary>
    /// Shared counter for request handles; the first handle issued is 1 and each call to GetHandle
    /// adds one.
    /// </summary>
    static int _handle = 0;
    public static int GetHandle()
    {
        _handle++;
        return _handle;
    }

    public string GetCrossPlatformVersionCode()
    {
        return "BV 1.1.1 BVC 5";
    }

    /// <summary>
    /// Header fields: id holds the stored device id, v the version code, g the internal game name
    /// and t the request type given by the caller.
    /// </summary>
    public JSONClass GetHeader(string type)
    {
        JSONClass json = new JSONClass();
        json["id"] = new JSONData(GetUniqueID());
        json["v"] = new JSONData(GetCrossPlatformVersionCode());
        json["g"] = new JSONData(INTERNAL_NAME);
        json["t"] = new JSONData(type);
        return json;
    }

    public JSONNode GetJson(string headerName, JSONNode query)
    {
        // The caller's query sits under key s1 of the header object, so a request body reads {id,
        // v, g, t, s1}.
        JSONNode headers = GetHeader(headerName);
        headers["s1"] = query;
        return headers;
    }

    public WWWForm GetForm(JSONNode payload)
    {
        WWWForm form = new WWWForm();
        // The whole payload goes out as one form field named json, serialised without indentation
        // by ToJSON(0).
        string payloadString = payload.AsObject.ToJSON(0);
        form.AddField("json", payloadString);
        return form;
    }

    private WWW SendToServer(String url, JSONNode payload)
    {
        // A null url falls back to the default server address.
        if (url == null)
        {
            url = GetUrl();
        }
        WWWForm form = GetForm(payload);
        // Constructing the WWW starts the POST at once; the caller only has to wait on it.
        return new WWW(url, form);
    }

    private static String GetUrl()
    {
        return SERVER_ADDRESS;
    }

    /// <summary>
    /// Returns a value in 0..maxValue-1 from four cryptographic random bytes read as an unsigned
    /// integer; for example 4,000,000,123 % 1,000,000,000 gives 123. maxValue must be positive,
    /// since zero makes the modulo throw.
    /// </summary>
    private static int NextSecureInt(int maxValue)
    {
        byte[] bytes = new byte[4];
        using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
        {
            rng.GetBytes(bytes);
        }
        return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)maxValue);
    }

    public static string GetUniqueID()
    {
        string key = "ID";

        string ret;
        // The id is made once and kept in PlayerPrefs under ID, so every later call and every
        // request header reuse the same value.
        if(PlayerPrefs.HasKey(key))
        {
            ret = PlayerPrefs.GetString(key);
        }
        else
        {
            // Seconds are counted from the fixed start instant above and rounded to the nearest
            // int by Convert.ToInt32.
            DateTime startTime = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
            double timeNow = (DateTime.UtcNow - startTime).TotalSeconds;
            // The id joins language, platform, the seconds in hex and two random values in hex
            // with dashes; a random value of 999,999,999 prints as 3B9AC9FF, so each random part
            // has at most eight digits.
            ret = Application.systemLanguage + "-" + Application.platform + "-" + string.Format("{0:X}", Convert.ToInt32(timeNow)) + "-" +  string.Format("{0:X}", NextSecureInt(1000000000)) + "-" + string.Format("{0:X}", NextSecureInt(1000000000));

            PlayerPrefs.SetString(key, ret);
            // PlayerPrefs.Save writes the new id to disk at once instead of waiting for the
            // application to quit.
            PlayerPrefs.Save();
        }

        return ret;
    }

    int GenericSend(string headerName, JSONNode query, GenericDelegate callback = null, string path = null)
    {
        // The handle is taken before the coroutine starts, so it can be returned to the caller
        // while the request is still in flight.
        int h = GetHandle();
        StartCoroutine(GenericSendCoroutine(GetJson(headerName, query), h, callback, path));
        return h;
    }

    IEnumerator GenericSendCoroutine(JSONNode json, int handle, GenericDelegate callback = null, string path = null)
    {
        if (path == null)
        {
            path = GetUrl();
        }
        WWW w = SendToServer(path, json);
        // Yielding the WWW suspends the coroutine until the download finishes or fails; errors are
        // not checked here but left to the callback.
        yield return w;

        if (callback != null)
        {
            callback(w, handle);
        }
        // The response is disposed right after the callback returns, so callbacks must read
        // everything they need from it synchronously.
        w.Dispose();
    }

    #region Query

    /// <summary>
    /// No callback is passed, so the outcome of a save is never reported.
    /// </summary>
    public int SaveGame(JSONNode saveGame)
    {
        string path = PYTHON_SERVER_ADDRESS;
        return GenericSend("SaveGame", saveGame, null, path);
    }

    public int LoadGame(GenericDelegate callback)
    {
        // An analytics event is posted first, so a load consumes two handles; only the second one
        // is returned.
        ServerCommunication.Instance.SendAnalyticsEvent("Load Game", "Server path", ServerCommunication.PYTHON_SERVER_ADDRESS, 0);
        return GenericSend("LoadGame", new JSONClass(), callback, ServerCommunication.PYTHON_SERVER_ADDRESS);
    }

    public int SendGoogleInformation(string userName, string id, GenericDelegate callback)
    {
        JSONNode n = new JSONClass();
        n["userName"] = userName;
        n["id"] = id;

        return GenericSend("GPGLogin", n, callback);
    }

    public int SendForcedGoogleInformation(string userName, string id)
    {
        JSONNode n = new JSONClass();
        n["userName"] = userName;
        n["id"] = id;

        return GenericSend("GPGLoginForced", n);
    }

    public int SendAndroidRegistrationID(JSONNode androidId)
    {
        return GenericSend("RegisterAndroid", androidId);
    }

    public int QueryEnergy(GenericDelegate callback)
    {
        return GenericSend("QueryEnergy", new JSONClass(), callback);
    }

    public int RefillEnergy(GenericDelegate callback)
    {
        return GenericSend("RefillEnergy", new JSONClass(), callback);
    }

    public int UseEnergy(int energy, GenericDelegate callback)
    {
        JSONNode energyInfo = new JSONClass();
        // Setting AsInt on the missing key creates the entry, giving the query {energy: n}.
        energyInfo["energy"].AsInt = energy;
        return GenericSend("UseEnergy", energyInfo, callback);
    }

    public int AddMaxEnergy(int energy, GenericDelegate callback)
    {
        JSONNode energyInfo = new JSONClass();
        energyInfo["energy"].AsInt = energy;
        return GenericSend("AddMaxEnergy", energyInfo, callback);
    }



    public int QueryTokens(GenericDelegate callback)
    {
        return GenericSend("QueryTokens", new JSONClass(), callback, PYTHON_SERVER_ADDRESS);
    }

    public int UseToken(GenericDelegate callback)
    {
        JSONNode json = new JSONClass();
        return GenericSend("UseToken", json, callback, PYTHON_SERVER_ADDRESS);
    }

    /// <summary>
    /// Sent without a callback, so the purchase result is never reported to the caller.
    /// </summary>
    public int PurchaseShopItem(string id)
    {
        JSONNode json = new JSONClass();
        json["name"] = id;
        return GenericSend("PurchaseShopItem", json, null);
    }

    public int LoadPurchasedItems(GenericDelegate callback)
    {
        return GenericSend("GetPurchasedShopItems", new JSONClass(), callback);
    }

    public int LoadShopRotationSettings(GenericDelegate callback)
    {
        return GenericSend("GetShopRotationSettings", new JSONClass(), callback);
    }

    #endregion

    #region Analytics

    public int SendAnalyticsEvent(String category, String action, String label, int value)
    {
        JSONClass info = new JSONClass();
        info["category"] = category;
        info["action"] = action;
        info["label"] = label;
        info["value"].AsInt = value;
        // Every analytics event also carries the session count from GameLogic under sc.
        info["sc"].AsInt = GameLogic.Instance.GetSessionCount();
        return GenericSend("AnalyticsEvent", info);
    }

    #endregion

    #region AB

    public int GetABSettings(GenericDelegate callback)
    {
        return GenericSend("GetABSettings", new JSONClass(), callback);
    }

    #endregion

    #region Events

    public int GetServerTime(GenericDelegate callback)
    {
        return GenericSend("ServerTime", new JSONClass(), callback);
    }

    public int LoadEvents(GenericDelegate callback)
    {
        return GenericSend("GetEvents", new JSONClass(), callback);
    }

    #endregion

    #region Chat

    /// <summary>
    /// The chat and friend methods below drop the handle GenericSend returns, so a caller can only
    /// tell replies apart through the handle passed to its callback.
    /// </summary>
    public void RegisterUserName(String chosenName, GenericDelegate callback)
    {
        JSONClass info = new JSONClass();
        info["name"] = chosenName;
        GenericSend("CreateUserName", info, callback);
    }

    public void EnterGroupChat()
    {
        JSONClass info = new JSONClass();
        GenericSend("EnterGroupChat", info);
    }

    public void SendDirectMessage(string guuid, string message)
    {
        JSONClass info = new JSONClass();
        info["targetGuuid"] = guuid;
        info["message"] = message;
        GenericSend("ChatSendDirectMessage", info);
    }
    public void SendGroupMessage(string groupId, string message)
    {
        JSONClass info = new JSONClass();
        info["groupId"] = groupId;
        info["message"] = message;
        GenericSend("ChatSendGroupMessage", info);
    }
    public int GetChatMessages(JSONClass query, GenericDelegate callback)
    {
        return GenericSend("ChatGetMessages", query, callback);
    }

    /// <summary>
    /// Defaults of -1 go out unchanged as n and startIndex. The same projection object is placed
    /// under both sender keys, so changing one changes the other.
    /// </summary>
    public JSONClass GetChatMessageQuery(int number = -1, int cursor = -1)
    {
        JSONClass query = new JSONClass();
        // selection
        JSONClass selection = new JSONClass();
        selection["n"].AsInt = number;
        selection["startIndex"].AsInt = cursor;
        // projection
        JSONClass projection = new JSONClass();
        projection["guuid"] = "1";
        projection["name"] = "1";
        
        query["selection"] = selection;
        query["directMessageSenderProjection"] = projection;
        query["groupMessageSenderProjection"] = projection;
        return query;
    }

    public int GetChatContacts(GenericDelegate callback)
    {
        return GenericSend("ChatGetContactDetails", GetContactsQuery(), callback);
    }

    /// <summary>
    /// Selection asks for up to number contacts from index 0, with npc set to 3; every field listed
    /// in the projection is flagged with 1.
    /// </summary>
    public JSONClass GetContactsQuery(int number = 100)
    {
        JSONClass query = new JSONClass();
        // selection
        JSONClass selection = new JSONClass();
        selection["n"].AsInt = number;
        selection["startIndex"].AsInt = 0;
        selection["npc"].AsInt = 3;
        // projection
        JSONClass projection = new JSONClass();
        projection["guuid"] = "1";
        projection["fbid"] = "1";
        projection["gpid"] = "1";
        projection["icon"] = "1";
        projection["name"] = "1";

        projection["rank"] = "1";
        projection["globalRank"] = "1";
        projection["level"] = "1";
        projection["trophies"] = "1";
        projection["league"] = "1";
        projection["numberOfShips"] = "1";
        projection["timestampShipsAvailable"] = "1";
        projection["timestampNow"] = "1";

        projection["canUse"] = "1";
        projection["isAttackable"] = "1";
        projection["isAI"] = "1";
        projection["isFriend"] = "1";
        projection["isSuggestion"] = "1";
        projection["isPendingRequest"] = "1";
        projection["isIncomingRequest"] = "1";

        query["selection"] = selection;
        query["projection"] = projection;
        return query;
    }

    public void SearchPlayers(string userName, GenericDelegate callback)
    {
        JSONClass info = new JSONClass();
        info["name"] = userName;
        GenericSend("SearchPlayers", info, callback);
    }

    public void GetFriends(GenericDelegate callback)
    {
        JSONClass info = new JSONClass();
        GenericSend("GetFriends", info, callback);
    }

    public void InvitePlayer(string guuid, GenericDelegate callback = null)
    {
        JSONClass info = new JSONClass();
        info["guuid"] = guuid;
        GenericSend("InvitePlayer", info, callback);
    }

    public void AcceptPlayer(string guuid, GenericDelegate callback = null)
    {
        JSONClass info = new JSONClass();
        info["guuid"] = guuid;
        GenericSend("AcceptPlayer", info, callback);
    }

    public void RejectPlayer(string guuid, GenericDelegate callback = null)
    {
        JSONClass info = new JSONClass();
        info["guuid"] = guuid;
        GenericSend("RejectPlayer", info, callback);
    }

    public void HelpFriend(string guuid, GenericDelegate callback = null)
    {
        JSONClass info = new JSONClass();
        info["guuid"] = guuid;
        GenericSend("HelpFriend", info, callback);
    }

    public void SendResetPoints(GenericDelegate callback = null)
    {
        GenericSend("ResetPoints", new JSONClass(), callback);
    }

    public void DeleteFriend(string guuid, GenericDelegate callback = null)
    {
        JSONClass info = new JSONClass();
        info["guuid"] = guuid;
        GenericSend("DeleteFriend", info, callback);
    }

    #endregion

    #region Arena

    /// <summary>
    /// Arena requests pass the arena id as an int under arenaId.
    /// </summary>
    public int GetCurrentArenas(GenericDelegate callback)
    {
        return GenericSend("GetCurrentArenas", new JSONClass(), callback, PYTHON_SERVER_ADDRESS);
    }

    public int JoinArena(int arenaId, GenericDelegate callback)
    {
        JSONClass query = new JSONClass();
        query["arenaId"].AsInt = arenaId;
        return GenericSend("JoinArena", query, callback, PYTHON_SERVER_ADDRESS);
    }

    public int GetArenaInfo(int arenaId, GenericDelegate callback)
    {
        JSONClass query = new JSONClass();
        query["arenaId"].AsInt = arenaId;
        return GenericSend("GetArenaInfo", query, callback, PYTHON_SERVER_ADDRESS);
    }

    public int StartArenaBattle(int arenaId, GenericDelegate callback)
    {
        JSONClass query = new JSONClass();
        query["arenaId"].AsInt = arenaId;
        return GenericSend("StartArenaBattle", query, callback, PYTHON_SERVER_ADDRESS);
    }

    /// <summary>
    /// The result is nested as {arenaId, win, extras: {turns, damage}}, with damage sent as a
    /// float.
    /// </summary>
    public int FinishArenaBattle(int arenaId, bool win, int turnsTaken, float damagePercentageTaken, GenericDelegate callback)
    {
        JSONClass query = new JSONClass();
        query["arenaId"].AsInt = arenaId;
        query["win"].AsBool = win;
        query["extras"] = new JSONClass();
        query["extras"]["turns"].AsInt = turnsTaken;
        query["extras"]["damage"].AsFloat = damagePercentageTaken;
        return GenericSend("FinishArenaBattle", query, callback, PYTHON_SERVER_ADDRESS);
    }

    public int CollectArenaRewards(int arenaId, GenericDelegate callback)
    {
        JSONClass query = new JSONClass();
        query["arenaId"].AsInt = arenaId;
        return GenericSend("CollectArenaRewards", query, callback, PYTHON_SERVER_ADDRESS);
    }

    #endregion

}
