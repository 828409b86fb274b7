/*
 * Keeps a local copy of the player's energy as reported by the server and draws it on the energy
 * HUD. Each server call (query, use, refill, raise maximum) stores its request handle in
 * EnergyHandle and sends the reply through EnergyResult. EnergyResult overwrites the current
 * amount, maximum, regeneration timing and refill cost from the JSON body, then redraws the HUD.
 * Between replies, ShowEnergy predicts regeneration locally by adding one point when the stored
 * deadline passes, so it must be called repeatedly for the display to advance. Callers can attach
 * success or failure actions that run after a reply is handled.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;

public class EnergyManager
{
    /// <summary>
    /// Handle of the most recent energy request. It is -1 until the first request, and each new
    /// request overwrites it.
    /// </summary>
    public int EnergyHandle = -1;

    private int _currentEnergy;
    private int _maxEnergy;
    /// <summary>
    /// An absolute time on the Time.realtimeSinceStartup clock at which the next point is expected,
    /// not a remaining duration.
    /// </summary>
    private float TimeToNextEnergy;
    /// <summary>
    /// Seconds between regenerated points, as sent by the server.
    /// </summary>
    private float TimeForEnergyRefresh;
    /// <summary>
    /// Gem price of a refill, taken from the latest server reply.
    /// </summary>
    public int RefillCost;

    private int CurrentEnergy
    {
        get
        {
            return _currentEnergy;
        }
        set
        {
            _currentEnergy = value;
        }
    }

    private int MaxEnergy
    {
        get
        {
            return _maxEnergy;
        }
        set
        {
            _maxEnergy = value;
        }
    }

    public EnergyManager()
    {
        // Every instance that is constructed reassigns the static event, so it forwards replies to
        // the newest EnergyManager. QueryEnergy passes it as the callback.
        OnEnergy = delegate (WWW w, int handle)
        {
            EnergyResult(w, handle);
        };
    }

    public static event GenericDelegate OnEnergy;

    public static EnergyManager Instance
    {
        get
        {
            return GameLogic.Instance.EnergyManager;
        }
    }

    /// <summary>
    /// Runs onSuccess only when the reply was accepted. A transport error or empty body runs
    /// onFailure instead.
    /// </summary>
    private void EnergyResultWithActions(WWW w, int handle, UnityAction onSuccess = null, UnityAction onFailure = null)
    {
        if (EnergyResult(w, handle))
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

    public bool EnergyResult(WWW w, int handle)
    {
        // A reply is accepted only if there is no transport error and the body is not empty.
        // Otherwise no field changes and false is returned.
        if (w.error == null && w.text != null && w.text != string.Empty)
        {
            JSONNode playerEnergy = JSONNode.Parse(w.text);
            CurrentEnergy = playerEnergy["energyLeft"].AsInt;
            int newMax = playerEnergy["maxEnergy"].AsInt;
            MaxEnergy = newMax;
            // The server sends seconds remaining, and adding the current time turns this into the
            // deadline that ShowEnergy compares against. For example, 30 seconds at time 100 gives
            // 130.
            TimeToNextEnergy = Time.realtimeSinceStartup + playerEnergy["timeToNextEnergy"].AsFloat;
            TimeForEnergyRefresh = playerEnergy["refreshTime"].AsFloat;
            RefillCost = playerEnergy["refillCost"].AsInt;
            // Redraws at once so the HUD shows the server values without waiting for the next
            // ShowEnergy call.
            ShowEnergy();
            Analytics.Instance.GenericSendEvent("Energy", "EnergyResult", "CurrentEnergy", CurrentEnergy, false);
            Analytics.Instance.GenericSendEvent("Energy", "EnergyResult", "MaxEnergy", MaxEnergy, false);
            return true;
        }

        return false;
    }


    public bool HasEnoughEnergy(int energy)
    {
        // Holding exactly the requested amount is enough. With 5 energy held, a request for 5
        // passes and a request for 6 fails.
        return energy <= CurrentEnergy;
    }

    public void QueryEnergy()
    {
        EnergyHandle = ServerCommunication.Instance.QueryEnergy(OnEnergy);
    }

    public void UseEnergy(int energy, UnityAction onSuccess = null, UnityAction onFailure = null)
    {
        // The current amount is not changed here. It updates only when the server reply is parsed.
        EnergyHandle = ServerCommunication.Instance.UseEnergy(energy, delegate (WWW w, int handle)
        {
            EnergyResultWithActions(w, handle, onSuccess, onFailure);
        });
    }

    public void ShowEnergy()
    {
        // Only one point is added per call, even if several intervals have passed, so a long gap
        // between calls catches up one step at a time.
        if (Time.realtimeSinceStartup >= TimeToNextEnergy)
        {
            if (CurrentEnergy < MaxEnergy)
            {
                CurrentEnergy++;
            }
            // The deadline moves forward only while energy is still below the maximum. Once energy
            // is full, the deadline stays in the past and the clamped charging bar reads full.
            if (CurrentEnergy < MaxEnergy)
            {
                TimeToNextEnergy += TimeForEnergyRefresh;
            }
        }

        // A maximum of zero or less shows a full bar instead of dividing by zero. For 3 of 5, the
        // fill is 0.6.
        float energyFillAmount = MaxEnergy > 0 ? (float)CurrentEnergy / (float)MaxEnergy : 1.0f;

        UIManager.Instance.SetCanvasText("EnergyHolder/Energy", string.Format("{0}", CurrentEnergy));
        UIManager.Instance.SetCanvasText("EnergyHolder/MaxEnergy", string.Format("/{0}", MaxEnergy));
        UIManager.Instance.SetCanvasBarFill("EnergyHolder/EnergyBar", energyFillAmount);
        // Fraction of the current interval already elapsed. With a 60 second interval and 15
        // seconds left, the fill is 1 - 15/60 = 0.75.
        UIManager.Instance.SetCanvasBarFill("EnergyHolder/ChargingEnergyBar", Mathf.Clamp01(1 - (TimeToNextEnergy - Time.realtimeSinceStartup) / TimeForEnergyRefresh));
    }

    public void ShowRefillDialog()
    {
        MainMenuLogic.Instance.OpenDialog("RefillEnergyDialog");
            
        string gemsText = TextManager.GetText(ResourceType.GEMS.ToString(), string.Empty);
        int playerGems = Player.Instance.GetResource(ResourceType.GEMS);
        // Negative when the player cannot pay. Its absolute value is the shortfall shown in the
        // hint.
        int remainingGems = playerGems - RefillCost;
        string hintText = string.Empty;

        // The confirm button is enabled only when the player's gems cover the cost.
        UIManager.Instance.EnableButton( 
            UIManager.Instance.Find("RefillEnergyDialog/ConfirmButton"),
            remainingGems >= 0);

        if (remainingGems >= 0)
        {
            hintText = string.Format(TextManager.GetText("UpgradeCost", string.Empty), gemsText, playerGems, remainingGems);

            UIManager.Instance.SetCanvasText("RefillEnergyDialog/ConfirmButton/Text", TextManager.GetText("Confirm", string.Empty));
        }
        else
        {
            hintText = string.Format(TextManager.GetText("UpgradeCostNotEnough", string.Empty), gemsText, playerGems, -remainingGems);
           

            // When the player is short of gems, the same button is relabelled with the shop text.
            UIManager.Instance.SetCanvasText("RefillEnergyDialog/ConfirmButton/Text", TextManager.GetText("ToShop", string.Empty));
        }

        UIManager.Instance.SetCanvasText("RefillEnergyCost", hintText);
    }

    public void RefillEnergy()
    {
        // Gems are deducted locally before the server request is sent. If the player cannot pay,
        // nothing happens.
        if(Player.Instance.GetResource(ResourceType.GEMS) >= RefillCost)
        {
            Player.Instance.AddResources(ResourceType.GEMS, -RefillCost);
            EnergyHandle = ServerCommunication.Instance.RefillEnergy(delegate (WWW w, int handle)
            {
                // Only an accepted reply goes on to start the battle. No failure action is
                // supplied.
                EnergyResultWithActions(w, handle, new UnityAction(() =>
                {
                    MissionManager.Instance.SpendCostAndStartBattle();
                }));
            });
        }
    }

    public void AddMaxEnergy(int energy)
    {
        // The maximum is captured before the request so the callback can tell whether the server
        // changed it.
        int oldMax = MaxEnergy;
        EnergyHandle = ServerCommunication.Instance.AddMaxEnergy(energy, delegate (WWW www, int handle)
        {
            EnergyResultWithActions(www, handle, new UnityAction(() =>
            {
                // The dialog appears only when the reported maximum differs from the value before
                // the call.
                if (oldMax != this.MaxEnergy)
                {
                    MainMenuLogic.Instance.OpenDialog("MaxEnergyIncreasedDialog");
                    UIManager.Instance.SetCanvasText("MaxEnergyIncreasedAmount", string.Format(TextManager.GetText("EquipmentStatChange", string.Empty), oldMax, MaxEnergy));
                }
            }));
        });
    }

    public int GetCurrentEnergy()
    {
        return CurrentEnergy;
    }
}
