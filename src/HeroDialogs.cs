/*
 * Static helpers fill main-menu dialogs with a hero's data. Each Show method first opens a named
 * dialog through MainMenuLogic, then writes text, rounded stats, sprites and button state into UI
 * objects that UIManager looks up by name, so those objects must be reachable once the dialog is
 * open. ShowHeroUnlocked opens its dialog and asks GameLogic to load the bundle holding the hero's
 * icon. It passes FillUnlockedHeroDialog as both callbacks, and sets the name and description
 * without waiting for the load. The two AddResourceUI overloads map a resource colour to a prefab
 * path and replace a cost holder's contents with one fresh instance of it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class HeroDialogs {
	/// <summary>
	/// This list is public, static and mutable, so a change made through it is seen by every
	/// reader.
	/// </summary>
	public static List<WeaponType> EquippableWeapons = new List<WeaponType> () { 
			WeaponType.GADGET, 
			WeaponType.SHOTGUN, 
			WeaponType.HANDGUN, 
			WeaponType.RIFLE,
			WeaponType.SNIPER,
			WeaponType.LASER,
			WeaponType.THROWN,
			WeaponType.CHEMICAL,
			WeaponType.BOMB,
			WeaponType.MEDICAL,
	};

	/// <summary>
	/// A hero whose unlock status is EMPTY opens nothing; every other status opens and fills the
	/// info dialog.
	/// </summary>
	public static void ShowHeroInfo(Hero hero) {
		if (hero.GetUnlockStatus () != UnlockStatus.EMPTY) {
			MainMenuLogic.Instance.OpenDialog ("HeroInfoDialog");
			UIManager.Instance.SetCanvasText ("HeroInfoHeroName", hero.GetName ());
			// A null icon name hides the whole image container instead of loading a sprite into
			// it.
			if (hero.GetIconName () != null) {
				Sprite heroImage = ResourceManager.Instance.LoadResource<Sprite> (hero.GetIconName ()); 
				UIManager.Instance.EnableObject (UIManager.Instance.Find ("HeroInfoHeroImage"), true);
				UIManager.Instance.SetSprite (UIManager.Instance.Find ("HeroInfoHeroImage/Image"), heroImage);
			} else {
				UIManager.Instance.EnableObject (UIManager.Instance.Find ("HeroInfoHeroImage"), false);
			}

			// Each text is a localised format string fetched by key with an empty fallback, then
			// filled with string.Format; here the level goes into placeholder {0}.
			UIManager.Instance.SetCanvasText("HeroInfoLevel", string.Format(TextManager.GetText("DisplayStatLVLLong", ""), hero.GetLevel().ToString()));
			UIManager.Instance.SetCanvasText("HeroInfoXP", string.Format(TextManager.GetText("DisplayStatXPLong", ""), 
				hero.GetXP().ToString(), GameLogic.Instance.GetXPNeededForLevel(hero.GetLevel())));
			// The cast to float avoids integer division. For example, 150 XP against 600 needed
			// for the current level gives a fill of 0.25.
			UIManager.Instance.SetCanvasBarFill("HeroInfoXPBar", hero.GetXP()/(float)GameLogic.Instance.GetXPNeededForLevel(hero.GetLevel()));
			// Stats are rounded with Mathf.RoundToInt, which sends halves to the even neighbour,
			// so 12.5 shows as 12 and 13.5 as 14.
			UIManager.Instance.SetCanvasText ("HeroInfoStatsATK", string.Format (TextManager.GetText ("DisplayStatATK", ""), Mathf.RoundToInt (hero.GetStat (Stat.ATTACK))));
			UIManager.Instance.SetCanvasText ("HeroInfoStatsSCI", string.Format (TextManager.GetText ("DisplayStatSCI", ""), Mathf.RoundToInt (hero.GetStat (Stat.SCIENCE))));
			UIManager.Instance.SetCanvasText ("HeroInfoStatsDEF", string.Format (TextManager.GetText ("DisplayStatDEF", ""), Mathf.RoundToInt (hero.GetStat (Stat.DEFENSE))));
			UIManager.Instance.SetCanvasText ("HeroInfoStatsRES", string.Format (TextManager.GetText ("DisplayStatRES", ""), Mathf.RoundToInt (hero.GetStat (Stat.RESISTANCE))));
			UIManager.Instance.SetCanvasText ("HeroInfoStatsHP", string.Format (TextManager.GetText ("DisplayStatHP", ""), Mathf.RoundToInt (hero.GetStat (Stat.HITPOINTS))));

			GameObject heroDescription = UIManager.Instance.Find ("HeroInfoDescription");
			// This relies on Unity object truthiness, so the description is written only when the
			// object was found.
			if (heroDescription) {
				Text heroDescriptionText = heroDescription.GetComponent<Text> ();
				heroDescriptionText.text = hero.GetDescription();
			}
		}
	}

	/// <summary>
	/// NONE and COLOURLESS share the colourless prefab. Any value without a case adds nothing and
	/// leaves the holder untouched.
	/// </summary>
	static void AddResourceUI(AbilityResource resource, Transform costHolder){
		switch(resource){
			case AbilityResource.NONE:
			case AbilityResource.COLOURLESS:
				AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/ColorlessCost", costHolder);
				break;
			case AbilityResource.RED:
				AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/RedCost", costHolder);
				break;
			case AbilityResource.YELLOW:
				AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/YellowCost", costHolder);
				break;
			case AbilityResource.GREEN:
				AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/GreenCost", costHolder);
				break;
			case AbilityResource.BLUE:
				AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/BlueCost", costHolder);
				break;
			case AbilityResource.PURPLE:
				AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/YellowCost", costHolder);
				break;
			default: break;
		}
	}

	/// <summary>
	/// A missing holder makes this a no-op.
	/// </summary>
	static void AddResourceUI(string prefabName, Transform costHolder){
		if (costHolder) {
			// Children are gathered into a list before destroying. Destroy is deferred to the end
			// of the frame, so the old children still exist during this call.
			List<GameObject> children = new List<GameObject>();
			foreach (Transform child in costHolder) children.Add(child.gameObject);
			children.ForEach(child => UnityEngine.Object.Destroy(child));

			// If spawning returns nothing, the holder is left empty, because its old children were
			// already destroyed.
			GameObject resourceCost = ResourceManager.Instance.SpawnResource(prefabName);
			if (resourceCost) {
				// SetParent keeps world position by default, so the local scale and position are
				// set afterwards to put the cost at the holder's origin at the game's standard
				// scale.
				resourceCost.transform.SetParent (costHolder);
				resourceCost.transform.localScale = GameLogic.AutoLocalScale;
				resourceCost.transform.localPosition = Vector3.zero;
			}
		}
	}

	public static void ShowHeroPurchaseDialog(Hero hero) {
		// Only a BUYABLE hero opens the purchase dialog.
		if (hero.GetUnlockStatus () == UnlockStatus.BUYABLE) {
			MainMenuLogic.Instance.OpenDialog ("HeroPurchaseDialog");
			UIManager.Instance.SetCanvasText ("HeroPurchaseHeroName", string.Format(TextManager.GetText("PurchaseHeroName", ""), hero.GetName ()));
			UIManager.Instance.SetCanvasText ("HeroPurchaseStatsATK", string.Format(TextManager.GetText("DisplayStatATK", ""), Mathf.RoundToInt (hero.GetStat (Stat.ATTACK))));
			UIManager.Instance.SetCanvasText ("HeroPurchaseStatsSCI", string.Format(TextManager.GetText("DisplayStatSCI", ""), Mathf.RoundToInt (hero.GetStat (Stat.SCIENCE))));
			UIManager.Instance.SetCanvasText ("HeroPurchaseStatsDEF", string.Format(TextManager.GetText("DisplayStatDEF", ""), Mathf.RoundToInt (hero.GetStat (Stat.DEFENSE))));
			UIManager.Instance.SetCanvasText ("HeroPurchaseStatsRES", string.Format(TextManager.GetText("DisplayStatRES", ""), Mathf.RoundToInt (hero.GetStat (Stat.RESISTANCE))));
			UIManager.Instance.SetCanvasText ("HeroPurchaseStatsHP", string.Format(TextManager.GetText("DisplayStatHP", ""), Mathf.RoundToInt (hero.GetStat (Stat.HITPOINTS))));

			// The cost text gets one line per unlock cost, each ending in a newline; a null cost
			// list leaves the text empty.
			string costString = string.Empty;
			List<ResourceCost> unlockCosts = hero.GetUnlockCosts ();
			if (unlockCosts != null) {
				foreach (ResourceCost cost in unlockCosts) {
					int resourceAmount = Player.Instance.GetResource (cost.GetResourceType ());
					string resourceName = TextManager.GetText (cost.GetResourceType ().ToString (), "");
					// With 120 owned against a cost of 100, UpgradeCost receives 120 and 20
					// remaining. With 80 owned, resourceLeft is -20, so UpgradeCostNotEnough
					// receives 80 and the shortfall 20 as a positive number.
					int resourceLeft = resourceAmount - cost.GetAmount ();
					if (resourceLeft >= 0) {
						costString += string.Format (TextManager.GetText ("UpgradeCost", ""), resourceName, resourceAmount, resourceLeft);
					} else {
						costString += string.Format (TextManager.GetText ("UpgradeCostNotEnough", ""), resourceName, resourceAmount, -resourceLeft);
					}
					costString += "\n";
				}
			}

			UIManager.Instance.SetCanvasText ("HeroPurchaseCost", costString);
			// The button is enabled first and then disabled when the hero is unaffordable, so the
			// state from an earlier opening never carries over.
			UIManager.Instance.EnableButton (UIManager.Instance.Find ("HeroPurchaseDialog/ConfirmButton"), true);
			if (hero.CanAffordPurchase () == false) {
				UIManager.Instance.EnableButton (UIManager.Instance.Find ("HeroPurchaseDialog/ConfirmButton"), false);
			}

			if (hero.GetIconName () != null) {
				Sprite heroImage = ResourceManager.Instance.LoadResource<Sprite> (hero.GetIconName ());
				UIManager.Instance.EnableObject (UIManager.Instance.Find ("HeroPurchaseImage"), true);
				UIManager.Instance.SetSprite (UIManager.Instance.Find ("HeroPurchaseImage/Image"), heroImage);
			} else {
				UIManager.Instance.EnableObject (UIManager.Instance.Find ("HeroPurchaseImage"), false);
			}
		}
	}

	public static void ShowHeroUnlocked(Hero hero) {
		MainMenuLogic.Instance.OpenDialog ("UnlockedHeroDialog");
		// The request holds only the hero's icon. Both callbacks passed run
		// FillUnlockedHeroDialog, so the image step runs whichever callback GameLogic invokes.
		RequiredAssetBundles assetBundle = new RequiredAssetBundles ();
		assetBundle.AddAsset (hero.GetIconName ());
		GameLogic.Instance.LoadRequiredAssetBundles (assetBundle, () => FillUnlockedHeroDialog (hero), () => FillUnlockedHeroDialog (hero));

		// These texts are set straight away instead of in the load callback.
		UIManager.Instance.SetCanvasText ("UnlockedHeroName", hero.GetName ());
		UIManager.Instance.SetCanvasText ("UnlockedHeroDescription", hero.GetUnlockDescription ());
	}

	public static void FillUnlockedHeroDialog(Hero hero) {
		if (hero.GetIconName () != null) {
			Sprite heroImage = ResourceManager.Instance.LoadResource<Sprite> (hero.GetIconName ()); 
			UIManager.Instance.EnableObject (UIManager.Instance.Find ("UnlockedHeroImage"), true);
			// Unlike the other dialogs, the sprite is set on UnlockedHeroImage itself rather than
			// on a child named Image.
			UIManager.Instance.SetSprite (UIManager.Instance.Find ("UnlockedHeroImage"), heroImage);
		} else {
			UIManager.Instance.EnableObject (UIManager.Instance.Find ("UnlockedHeroImage"), false);
		}

	}
}
