/*
 * Works like EnergyManager, but for tokens. It keeps the server's token count, maximum and
 * regeneration timing, and draws them on the tokens HUD. Queries and token use send a server
 * request, keep its handle in TokenHandle and pass the reply to TokenResult, which overwrites the
 * local values and redraws. ShowToken adds at most one token per call when the stored deadline
 * passes, so it must be called repeatedly for the display to advance.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;

public class TokenManager
{
    public int TokenHandle = -1;

    private int _currentToken;
    private int _maxToken;
    private float TimeToNextToken;
    private float TimeForTokenRefresh;
    private bool ToBattle;

    private int CurrentToken
    {
        get
        {
            return _currentToken;
        }
        set
        {
            _currentToken = value;
        }
    }

    private int MaxToken
    {
        get
        {
            return _maxToken;
        }
        set
        {
            _maxToken = value;
        }
    }

    public TokenManager()
    {
        // Every construction reassigns the static event, so it forwards replies to the newest
        // instance. QueryTokens passes it as the callback.
        OnToken = delegate (WWW w, int handle)
        {
            TokenResult(w, handle);
        };
    }

    public static event GenericDelegate OnToken;

    public static TokenManager Instance
    {
        get
        {
            return GameLogic.Instance.TokenManager;
        }
    }

    public void TokenResultWithActions(WWW w, int handle, UnityAction onSuccess = null, UnityAction onFailure = null)
    {
        if (TokenResult(w, handle))
        {
            if (onSuccess != null)
            {
                onSuccess.Invoke();
            }
        }
        else
        {
            if (onFailure != null)
            {
                onFailure.Invoke();
            }
        }
    }

    public bool TokenResult(WWW w, int handle)
    {
        if (w.error == null && w.text != null && w.text != string.Empty)
        {
            JSONNode playerToken = JSONNode.Parse(w.text);
            // JSON keys are case-sensitive, so "TokensLeft" and "maxTokens" must match the reply's
            // spelling exactly.
            CurrentToken = playerToken["TokensLeft"].AsInt;
            MaxToken = playerToken["maxTokens"].AsInt;
            // Converts the seconds remaining into an absolute deadline on the realtimeSinceStartup
            // clock.
            TimeToNextToken = Time.realtimeSinceStartup + playerToken["timeToNextToken"].AsFloat;
            TimeForTokenRefresh = playerToken["refreshTime"].AsFloat;
            ShowToken();
            Analytics.Instance.GenericSendEvent("Token", "TokenResult", "CurrentToken", CurrentToken, false);
            return true;
        }
        return false;
    }


    public bool HasEnoughTokens(int tokens)
    {
        // Holding exactly the requested number of tokens is enough.
        return tokens <= CurrentToken;
    }

    public void QueryTokens()
    {
        TokenHandle = ServerCommunication.Instance.QueryTokens(OnToken);
    }

    public void UseToken(UnityAction onSuccess = null, UnityAction onFailure = null)
    {
        // Spends a token on the server. The local count changes only when the reply is parsed.
        TokenHandle = ServerCommunication.Instance.UseToken(delegate (WWW w, int handle)
        {
            TokenResultWithActions(w, handle, onSuccess, onFailure);
        });
    }

    public void ShowToken()
    {
        if (Time.realtimeSinceStartup >= TimeToNextToken)
        {
            if (CurrentToken < MaxToken)
            {
                CurrentToken++;
            }
            // Once the count reaches the maximum, the deadline stays in the past, which clamps the
            // charging bar to full.
            if (CurrentToken < MaxToken)
            {
                TimeToNextToken += TimeForTokenRefresh;
            }
        }

        float tokenFillAmount = MaxToken > 0 ? (float)CurrentToken / (float)MaxToken : 1.0f;

        UIManager.Instance.SetCanvasText("TokensHolder/Tokens", string.Format("{0}", CurrentToken));
        UIManager.Instance.SetCanvasText("TokensHolder/MaxTokens", string.Format("/{0}", MaxToken));
        UIManager.Instance.SetCanvasBarFill("TokensHolder/TokensBar", tokenFillAmount);
        // Elapsed fraction of the current interval. With 20 seconds left of 80, the fill is 0.75.
        UIManager.Instance.SetCanvasBarFill("TokensHolder/ChargingTokensBar", Mathf.Clamp01(1 - (TimeToNextToken - Time.realtimeSinceStartup) / TimeForTokenRefresh));
    }

    public int GetCurrentToken()
    {
        return CurrentToken;
    }
}
