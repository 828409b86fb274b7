/*
 * Base for every screen state. The manager calls EntryAction, then LateEntryAction, then
 * LoopAction on each update, and ExitAction and the two transition hooks when the state changes.
 * The default hooks do nothing and return false, and the input callbacks are no-ops, so each state
 * overrides only what it handles.
 */
using UnityEngine;

public abstract class GameState : IRequiresAssetBundles
{
    protected GameStateManager Manager;

    public abstract GameStateEnum GetName();

    public GameState()
    {
    }

    /// <summary>
    /// Stores the manager; the parameterless constructor leaves Manager null.
    /// </summary>
    public GameState(GameStateManager r_manager)
    {
        Manager = r_manager;
    }

	/// <summary>
	/// Run by the manager after EntryAction, so the chat setting applied is the new state's
	/// HasGlobalChat.
	/// </summary>
	public void LateEntryAction() {
		MainMenuLogic.Instance.SetGameStateShowsChat(HasGlobalChat());
	}

    public virtual bool EntryAction()
    {
        return false;
    }

    public virtual bool LoopAction()
    {
        return false;
    }

    public virtual bool TransitionInto(GameState newState)
    {
        return false;
    }

    public virtual bool TransitionFrom(GameState oldState)
    {
        return false;
    }

    public virtual bool ExitAction()
    {
        return false;
    }

    public virtual void HeroClick(Hero hero, GameObject gameObject) { }
    public virtual void HeroLongPressed(Hero hero, GameObject gameObject) { }
    public virtual void EquipmentClick(Equipment equipment, GameObject gameObject) { }
    public virtual void EquipmentLongPressed(Equipment equipment, GameObject gameObject) { }
    public virtual void AbilityClick(ActiveAbility ability, GameObject gameObject) { }
    public virtual void AbilityLongPressed(ActiveAbility ability, GameObject gameObject) { }
    public virtual void ShopItemClick(ShopItem item, GameObject gameObject) { }
    public virtual void ShopItemLongPressed(ShopItem item, GameObject gameObject) { }
	public virtual void AnnouncementClick(Announcement announcement, GameObject gameObject) { }
	public virtual void ZoneClick(Zone zone, GameObject gameObject) { }
	public virtual void ZoneLongPressed(Zone zone, GameObject gameObject) { }

	public virtual bool HasGlobalChat() {
		return false;
	}

	/// <summary>
	/// The default adds nothing, so the state needs no asset bundles before entry.
	/// </summary>
	public virtual void GetRequiredAssetBundles(RequiredAssetBundles result) {
	}
}
