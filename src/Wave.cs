/// <summary>
/// Base for battle waves: subclasses spawn on Tick and define victory. The outcome checks defeat
/// first, meaning every hero is null or dead, then victory, otherwise pending. If both hold on the
/// same tick, defeat is reported.
/// </summary>
public abstract class Wave : IRequiresAssetBundles
{
	public abstract void Tick (Battle battle, int milliseconds);

	public virtual bool IsLost (Battle battle)
	{
		for (int i = 0; i < battle.Heroes.Count; i++) {
			if (battle.Heroes [i] != null && !battle.Heroes [i].IsDead) {
				return false;
			}
		}
		return true;
	}

	public abstract bool IsWon (Battle battle);

	public abstract int GetCreaturesLeft();

	public virtual BattleOutcome GetOutcome(Battle battle)
	{
		if (IsLost (battle)) {
			return BattleOutcome.DEFEAT;
		} else if (IsWon (battle)) {
			return BattleOutcome.VICTORY;
		}
		return BattleOutcome.PENDING;
	}

	public abstract void GetRequiredAssetBundles (RequiredAssetBundles requiredAssetBundles);
}
