/*
 * Builds and drives the ability upgrade confirmation dialog. ShowConfirmAbilityUpgrade fills in
 * the name, icon, activation cost, rarity and description. It also adds a per-stat comparison of
 * the current and next level, the player's resources after paying, and the level track. It stores
 * the ability, hero and slot in static fields. OnUseClick and OnUpgradeClick read those fields, so
 * the dialog must be shown before either handler runs, and an upgrade attempt rebuilds the dialog
 * from the same stored values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class AbilityDialogs
{
	/// <summary>
	/// Shared with the click handlers and set only by ShowConfirmAbilityUpgrade; it is null when
	/// the dialog was opened without a hero.
	/// </summary>
	private static Hero PartyHero;
	private static ActiveAbility ActiveAbility;
	private static int AbilityPosition;

	private static AbilityResource[] types =
	{
		AbilityResource.RED,
		AbilityResource.YELLOW,
		AbilityResource.GREEN,
		AbilityResource.BLUE,
		AbilityResource.PURPLE,
		AbilityResource.COLOURLESS
	};

	/// <summary>
	/// partyHero and abilityPosition are only stored for the later equip call and do not change
	/// what the dialog displays.
	/// </summary>
	public static void ShowConfirmAbilityUpgrade(ActiveAbility ability, Hero partyHero = null, int abilityPosition = 0)
	{
		PartyHero = partyHero;
		ActiveAbility = ability;
		AbilityPosition = abilityPosition;

		MainMenuLogic.Instance.OpenDialog("ConfirmAbilityUpgradeDialog");

		UIManager.Instance.SetCanvasText("ConfirmAbilityUpgradeName", string.Format(TextManager.GetText("UpgradeAbilityName"),
				ability.GetName(), ability.GetLevel()));
		if(ability != null && ability.GetIconName() != null)
		{
			Sprite sprite = ResourceManager.Instance.LoadResource<Sprite>(ability.GetIconName());
			UIManager.Instance.EnableObject(UIManager.Instance.Find("ConfirmAbilityUpgradeDialog/ConfirmAbilityAbility/AbilityBackground/Image"), true);
			UIManager.Instance.SetSprite(UIManager.Instance.Find("ConfirmAbilityUpgradeDialog/ConfirmAbilityAbility/AbilityBackground/Image"), sprite);
		}
		else
		{
			UIManager.Instance.EnableObject(UIManager.Instance.Find("ConfirmAbilityUpgradeDialog/ConfirmAbilityAbility/AbilityBackground/Image"), false);
		}
		Battle.SetAbilityCosts(UIManager.Instance.Find("ConfirmAbilityUpgradeDialog/ConfirmAbilityAbility/AbilityCost"), ability.GetActivationCost(), AbilityResources.EMPTY);
		ActiveAbilityTemplate template = AbilityDatabase.Instance.Get(ability.GetNameKey());
		if(template != null)
		{
			Sprite icon = PreparationDialogs.GetRarityIcon(template.Rarity);
			UIManager.Instance.SetSprite(UIManager.Instance.Find("ConfirmAbilityUpgradeDialog/ConfirmAbilityRarity"), icon);
		}

		UIManager.Instance.SetCanvasText("ConfirmAbilityUpgradeLongDescription", ability.GetLongDescription());

		StringBuilder effectText = new StringBuilder();

		AbilityConfiguration currentAbilityConfiguration = ability.GetConfiguration();
		// The configuration one level above the current one supplies the next value of every
		// effect line. It is fetched even when the ability cannot level up, and AppendEffect then
		// leaves it out.
		AbilityConfiguration nextAbilityConfiguration = ability.GetConfiguration(ability.GetLevel() + 1);

		bool canLevelUp = ability.CanLevelUp();

		// The confirm button is enabled only when both checks pass: a level is available and the
		// player can pay for it.
		if(canLevelUp)
		{
			if(ability.CanAffordUpgrade())
			{
				UIManager.Instance.EnableButton(UIManager.Instance.Find("ConfirmAbilityUpgradeDialog/ConfirmButton"), true);
			}
			else
			{
				UIManager.Instance.EnableButton(UIManager.Instance.Find("ConfirmAbilityUpgradeDialog/ConfirmButton"), false);
			}
		}
		else
		{
			UIManager.Instance.EnableButton(UIManager.Instance.Find("ConfirmAbilityUpgradeDialog/ConfirmButton"), false);
		}

		// An effect line is shown if either level has a non-zero value, so a stat that appears or
		// disappears on upgrade is still listed. Each call appends one line, in this fixed order.
		if(currentAbilityConfiguration.DamageMultiplier != 0 || nextAbilityConfiguration.DamageMultiplier != 0)
		{
			AppendEffect(effectText, currentAbilityConfiguration.DamageMultiplier,
					nextAbilityConfiguration.DamageMultiplier, canLevelUp, ability.GetNameKey(), "DamageMultiplier");
		}

		if(currentAbilityConfiguration.DamageMultiplier2 != 0 || nextAbilityConfiguration.DamageMultiplier2 != 0)
		{
			AppendEffect(effectText, currentAbilityConfiguration.DamageMultiplier2,
					nextAbilityConfiguration.DamageMultiplier2, canLevelUp, ability.GetNameKey(), "DamageMultiplier2");
		}

		if(currentAbilityConfiguration.Turns != 0 || nextAbilityConfiguration.Turns != 0)
		{
			AppendEffect(effectText, currentAbilityConfiguration.Turns,
					nextAbilityConfiguration.Turns, canLevelUp, ability.GetNameKey(), "Turns");
		}

		if(currentAbilityConfiguration.Turns2 != 0 || nextAbilityConfiguration.Turns2 != 0)
		{
			AppendEffect(effectText, currentAbilityConfiguration.Turns2,
					nextAbilityConfiguration.Turns2, canLevelUp, ability.GetNameKey(), "Turns2");
		}

		if(currentAbilityConfiguration.Duration != 0 || nextAbilityConfiguration.Duration != 0)
		{
			AppendEffect(effectText, currentAbilityConfiguration.Duration,
					nextAbilityConfiguration.Duration, canLevelUp, ability.GetNameKey(), "Duration");
		}

		if(currentAbilityConfiguration.StatChange != 0 || nextAbilityConfiguration.StatChange != 0)
		{
			AppendEffect(effectText, currentAbilityConfiguration.StatChange,
					nextAbilityConfiguration.StatChange, canLevelUp, ability.GetNameKey(), "StatChange");
		}

		UIManager.Instance.SetCanvasText("ConfirmAbilityUpgradeDialog/ConfirmAbilityUpgradeEffects", effectText.ToString());

		string costText = string.Empty;
		List<ResourceCost> costs = ability.GetResourceCosts();
		if(costs != null)
		{
			foreach(ResourceCost resource in costs)
			{
				// Example: holding 30 of a resource with a cost of 50 gives newCount -20, which
				// selects the "not enough" template. Both templates receive the name, the current
				// amount, the amount after paying and the cost as {0} to {3}.
				string resourceName = TextManager.GetText(resource.GetResourceType().ToString());
				int playerResource = Player.Instance.GetResource(resource.GetResourceType());
				int newCount = playerResource - resource.GetAmount();
				if(newCount >= 0)
				{
					costText += string.Format(TextManager.GetText("UpgradeAbilityCost"),
					resourceName, playerResource, newCount, resource.GetAmount());
				}
				else
				{
					costText += string.Format(TextManager.GetText("UpgradeAbilityCostNotEnough"),
					resourceName, playerResource, newCount, resource.GetAmount());
				}
				costText += Environment.NewLine;
			}
		}
		UIManager.Instance.SetCanvasText("ConfirmAbilityUpgradeCost", costText);

		// Once the level has reached the rank, the upgrade text is hidden; the level track below
		// is refreshed in both cases.
		if(ability.GetLevel() >= ability.GetRank())
		{
			UIManager.Instance.EnableObject(UIManager.Instance.Find("ConfirmAbilityUpgradeDialog/ConfirmAbilityUpgradeParent/" +
					"ConfirmAbilityUpgradeBackground/Text"), false);
		}
		else
		{
			UIManager.Instance.EnableObject(UIManager.Instance.Find("ConfirmAbilityUpgradeDialog/ConfirmAbilityUpgradeParent/" +
					"ConfirmAbilityUpgradeBackground/Text"), true);
		}
		PreparationDialogs.SetAbilityUpgradeUI(UIManager.Instance.Find("ConfirmAbilityUpgradeDialog/ConfirmAbilityUpgradeParent/" +
				"ConfirmAbilityUpgradeBackground/UpgradeHolder"), ability.GetLevel(), ability.GetRank());
	}

	/// <summary>
	/// Appends one effect line: a label, the current value, and, when a level-up is possible, an
	/// arrow and the next value. Each text is looked up first under the ability's own key (name key
	/// plus effect name). If that key is missing, it falls back to the generic "UpgradeAbility" key
	/// for that effect, so abilities only need their own strings where the wording differs.
	/// </summary>
	private static void AppendEffect(StringBuilder effectText, float currentValue, float nextValue, bool canLevelUp, string abilityName, string effectName)
	{
		//description
		string abilityEffect = abilityName + effectName;
		if(TextManager.HasKey(abilityEffect))
		{
			effectText.Append(TextManager.GetText(abilityEffect));
		}
		else
		{
			effectText.Append(TextManager.GetText("UpgradeAbility" + effectName));
		}

		//current formated
		string abilityEffectCurrent = abilityEffect + "Current";
		if(TextManager.HasKey(abilityEffectCurrent))
		{
			// Templates receive the raw value as {0} and the value divided by 1000 as {1}, so a
			// stored 1500 can be shown as 1500 or as 1.5.
			effectText.AppendFormat(TextManager.GetText(abilityEffectCurrent), currentValue, currentValue / 1000.0f);
		}
		else
		{
			effectText.AppendFormat(TextManager.GetText("UpgradeAbility" + effectName + "Current"), currentValue, currentValue / 1000.0f);
		}

		//next formated
		if(canLevelUp)
		{
			effectText.Append(" → ");

			// The suffix follows the direction of change. A next value of 2000 against a current
			// 1500 picks "Higher", a smaller value picks "Lower", and an equal one picks "Equal".
			if(nextValue > currentValue)
			{
				string abilityEffectHigher = abilityEffect + "Higher";
				if(TextManager.HasKey(abilityEffectHigher))
				{
					effectText.AppendFormat(TextManager.GetText(abilityEffectHigher), nextValue, nextValue / 1000.0f);
				}
				else
				{
					effectText.AppendFormat(TextManager.GetText("UpgradeAbility" + effectName + "Higher"), nextValue, nextValue / 1000.0f);
				}
			}
			else if(nextValue < currentValue)
			{
				string abilityEffectLower = abilityEffect + "Lower";
				if(TextManager.HasKey(abilityEffectLower))
				{
					effectText.AppendFormat(TextManager.GetText(abilityEffectLower), nextValue, nextValue / 1000.0f);
				}
				else
				{
					effectText.AppendFormat(TextManager.GetText("UpgradeAbility" + effectName + "Lower"), nextValue, nextValue / 1000.0f);
				}
			}
			else
			{
				string abilityEffectEqual = abilityEffect + "Equal";
				if(TextManager.HasKey(abilityEffectEqual))
				{
					effectText.AppendFormat(TextManager.GetText(abilityEffectEqual), nextValue, nextValue / 1000.0f);
				}
				else
				{
					effectText.AppendFormat(TextManager.GetText("UpgradeAbility" + effectName + "Equal"), nextValue, nextValue / 1000.0f);
				}
			}
		}
		// The line break is added even when no next value was written, so lines stay separated.
		effectText.Append(Environment.NewLine);
	}

	public static void OnUseClick()
	{
		// Uses the hero and slot stored by the last ShowConfirmAbilityUpgrade call.
		Player.Instance.EquipAbility(PartyHero, ActiveAbility, AbilityPosition);
		Analytics.Instance.GenericSendEvent("Preparation", "EquipAbility", ActiveAbility.GetNameKey(), AbilityPosition, true);
		PreparationDialogs.LoadHeroInfo();
		MainMenuLogic.Instance.CloseSelectItemDialog(UIManager.Instance.Find("SelectItemDialog"));
	}

	public static void OnUpgradeClick()
	{
		ActiveAbility ability = ActiveAbility;
		if(ability != null)
		{
			// A save is scheduled only when LevelUp reports success. The list and the dialog are
			// refreshed either way, so costs and button state match the current level.
			if(ability.LevelUp())
			{
				GameLogic.Instance.ScheduleSaveGame();
			}
			PreparationDialogs.RefreshAbilitiesList();
			ShowConfirmAbilityUpgrade(ability, PartyHero, AbilityPosition);
		}
	}
}
