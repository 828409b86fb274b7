/*
 * Drives the pre-mission preparation screen: it shows the party's heroes, weapons and abilities,
 * spawns 3D hero previews and mission scenery, fills the item selection lists, and starts the
 * mission from the fight button. InitPreparationDialog must run first, because it stores the
 * Mission and Difficulty that ShowPreparationDialog, SpawnScenery and DisplayEnergyUsage read.
 * LoadHeroInfo rebuilds every party slot and recomputes the fight-button state and the unused-slot
 * warning. The fight button reads that warning when it is clicked. The selection loaders remember
 * HeroIndex and AbilityIndex so the Refresh methods can rebuild the same list.
 * HidePreparationDialog undoes what ShowPreparationDialog enabled and destroys the spawned
 * previews and scenery.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class PreparationDialogs
{
	/// <summary>
	/// Total pips in an upgrade bar; SetUpgradeUI fills children named Upgrade0 to Upgrade9 and
	/// treats index 0 and index 9 as the two end caps.
	/// </summary>
	private const int NUMBER_OF_UPGRADE_SLOTS = 10;
	/// <summary>
	/// Party slot used by the last weapon or ability list, so RefreshWeaponsList and
	/// RefreshAbilitiesList can rebuild it without arguments.
	/// </summary>
	private static int HeroIndex = 0;
	private static int AbilityIndex = 0;

	/// <summary>
	/// Order in which SetAbilityCosts lays out cost icons: red first, colourless last.
	/// </summary>
	private static AbilityResource[] types = { AbilityResource.RED, AbilityResource.YELLOW, AbilityResource.GREEN, AbilityResource.BLUE, AbilityResource.PURPLE, AbilityResource.COLOURLESS };

	/// <summary>
	/// Preview objects spawned by SpawnHeroPreview; DestroyHeroGOs destroys them all and empties
	/// the list.
	/// </summary>
	private static List<GameObject> HeroGOs = new List<GameObject>();
	/// <summary>
	/// Owned-hero count needed to open each empty party slot, indexed by slot. Slot 0 needs 3, slot
	/// 1 needs 1 and slot 2 needs 2, so the party list must not have more than three entries.
	/// </summary>
	private static int[] RequiredHeroesToUnlock = { 3, 1, 2 };

	// Mission overview
	private static Mission Mission;
	/// <summary>
	/// Set by InitPreparationDialog and read later by SpawnScenery and DisplayEnergyUsage.
	/// </summary>
	private static DifficultyTier Difficulty;

	/// <summary>
	/// Stores the mission and difficulty, sets the title text, and wires the fight button. Call it
	/// before ShowPreparationDialog, which reads the stored mission.
	/// </summary>
	public static void InitPreparationDialog( World world, int zoneIndex, int missionIndex, Mission mission, DifficultyTier difficulty )
	{
		// The parent window is enabled before the dialog, so the dialog is not left under a hidden
		// parent.
		UIManager.Instance.EnableObject( "DialogWindows", true );
		UIManager.Instance.EnableObject( "PreparationDialog", true );
		UIManager.Instance.SetCanvasText( "PreparationDialog/MissionTitle", string.Format( "{0} - {1}", mission.GetName(), TextManager.GetText( string.Format( "DifficultyTier_{0}", difficulty.ToString() ) ) ) );

		Mission = mission;
		Difficulty = difficulty;

		// Listeners are cleared first so that opening the dialog for another mission replaces the
		// handler instead of adding a second one.
		Button button = UIManager.Instance.Find( "PreparationDialog/FightButton" ).GetComponent<Button>();
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener( () =>
		{
			// Read when the button is clicked, not when it is wired, so it uses whatever the
			// latest LoadHeroInfo computed.
			if ( UnusedSlotsWarning )
			{
				// The mission starts only from the OK callback; cancelling leaves the dialog open.
				GenericDialogs.ShowGenericCancelOKDialog( TextManager.GetText( UnusedSlotsWarningText ), string.Empty, string.Empty, () =>
				{
					MissionManager.Instance.StartMission( world, zoneIndex, missionIndex, difficulty );
					HidePreparationDialog();
				} );
			}
			else
			{
				MissionManager.Instance.StartMission( world, zoneIndex, missionIndex, difficulty );
				HidePreparationDialog();
			}
		} );
	}

	// Being checked on Heroes
	private static bool UnusedSlotsWarning;
	/// <summary>
	/// Only set while a warning applies and only read when UnusedSlotsWarning is true, so a
	/// leftover value from an earlier check is never shown.
	/// </summary>
	private static string UnusedSlotsWarningText;

	/// <summary>
	/// Opens the dialog and fills the party slots. It hides the screen behind the dialog, spawns
	/// the scenery, and shows energy use.
	/// </summary>
	public static void ShowPreparationDialog()
	{
		MainMenuLogic.Instance.DisallowChat();
		MainMenuLogic.Instance.OpenDialog( "PreparationDialog" );
		// Runs before the scenery loads, so the hero previews are already placed when the hero
		// camera is switched on.
		LoadHeroInfo();

		if ( GameLogic.Instance.GameState == GameStateEnum.MISSIONS )
		{
			UIManager.Instance.ToggleCanvasGroup( "NewMissionsScreen", false );
		}
		else if ( GameLogic.Instance.GameState == GameStateEnum.ARENA )
		{
			UIManager.Instance.ToggleCanvasGroup( "ArenaScreen", false );
			// In the arena the main camera is switched off as well; HidePreparationDialog switches
			// it back on.
			UIManager.Instance.GetComponent<Camera>( "Main Camera" ).enabled = false;
		}

		UIManager.Instance.Find( "DialogWindows" ).GetComponent<Image>().enabled = false;

		// The hero view stays dimmed until the scenery load reports success and ActivateHeroCamera
		// runs.
		DeactivateHeroCamera();
		SpawnScenery();
		DisplayEnergyUsage();

	}

	/// <summary>
	/// Undoes ShowPreparationDialog by restoring the screen and camera for the current game state,
	/// destroying the previews and scenery, and re-allowing chat.
	/// </summary>
	public static void HidePreparationDialog()
	{
		if ( GameLogic.Instance.GameState == GameStateEnum.MISSIONS )
		{
			UIManager.Instance.ToggleCanvasGroup( "NewMissionsScreen", true );
		}
		else if ( GameLogic.Instance.GameState == GameStateEnum.ARENA )
		{
			UIManager.Instance.ToggleCanvasGroup( "ArenaScreen", true );
			UIManager.Instance.GetComponent<Camera>( "Main Camera" ).enabled = true;
		}

		UIManager.Instance.Find( "DialogWindows" ).GetComponent<Image>().enabled = true;

		DeactivateHeroCamera();
		DestroyHeroGOs();
		DestroyScenery();

		MainMenuLogic.Instance.CloseDialog( UIManager.Instance.Find( "PreparationDialog" ) );
		MainMenuLogic.Instance.AllowChat();
	}

	/// <summary>
	/// Shows the hero camera at full colour. The render texture is made only the first time, sized
	/// to the screen at that moment, and kept for later openings.
	/// </summary>
	private static void ActivateHeroCamera()
	{
		UIManager.Instance.Find("PreparationDialog/HeroView").GetComponent<RawImage>().color = Color.white;
		
		var camera = UIManager.Instance.Find( "HeroCamera" ).GetComponent<Camera>();
		camera.enabled = true;
		if ( camera.targetTexture == null )
			GameLogic.Instance.MakeRenderTexture( Screen.width, Screen.height, camera, UIManager.Instance.Find( "PreparationDialog/HeroView" ).GetComponent<RawImage>() );
	}

	private static void DeactivateHeroCamera()
	{
		// A grey tint at half alpha (128 of 255) marks the hero view as inactive.
		UIManager.Instance.Find( "PreparationDialog/HeroView" ).GetComponent<RawImage>().color = new Color32 ( 128, 128, 128, 128 );
		
		var camera = UIManager.Instance.Find( "HeroCamera" ).GetComponent<Camera>();
		camera.enabled = false;
	}

	/// <summary>
	/// The Unity truth test skips entries already destroyed elsewhere. The list is emptied
	/// afterwards, so a second call does nothing.
	/// </summary>
	private static void DestroyHeroGOs()
	{
		for ( int i = 0; i < HeroGOs.Count; i++ )
		{
			if ( HeroGOs[ i ] )
				GameObject.Destroy( HeroGOs[ i ] );
		}

		HeroGOs.Clear();
	}

	/// <summary>
	/// Spawns a hero's model at slot position `position` and turns it toward the hero camera. A
	/// null prefab name quietly skips the hero; a failed spawn throws.
	/// </summary>
	private static void SpawnHeroPreview( Hero hero, int position )
	{
		var prefabName = hero.GetPrefabName();
		if ( prefabName != null )
		{
			var heroGO = ResourceManager.Instance.SpawnResource( prefabName );
			if ( heroGO != null )
			{
				var spawnPos = GetSpawnPosition( position );
				heroGO.transform.position = spawnPos;
				var lookAtPos = UIManager.Instance.Find("HeroCamera").transform.position;
				// Matching the camera's height makes LookAt turn the model only around its
				// vertical axis, so it does not tilt up or down.
				lookAtPos.y = spawnPos.y;
				heroGO.transform.LookAt( lookAtPos );
				// Passing true keeps the world position just set while moving the object under
				// BattleScene.
				heroGO.transform.SetParent( UIManager.Instance.Find( "BattleScene" ).transform, true );
				UIManager.Instance.SetVisibilityRecursively( heroGO, true, 8 ); // BATTLE_SCENE_LAYER
				var heroAnimator = heroGO.GetComponentInChildren<Animator>();
				// Root motion is turned off so the idle animation cannot move the model away from
				// its slot.
				heroAnimator.applyRootMotion = false;
				heroAnimator.runtimeAnimatorController = ResourceManager.Instance.LoadResource<RuntimeAnimatorController>( "FSM/BaseHero") ;
				heroGO.AddComponent<IdleHeroScript>();
				HeroGOs.Add( heroGO );
			}
			else
			{
				throw new System.Exception( "Could not spawn the visualisation of hero " + hero.GetName() );
			}
		}
	}

	/// <summary>
	/// Spreads the slots along z, centred on slot 1, with spacing that grows with the aspect ratio.
	/// At 16:9 (ratio about 1.778), wideness = 1.5 + 3.69 × 0.826 / 2.16 ≈ 2.91, so slots 0, 1 and
	/// 2 sit at z ≈ −2.91, 0 and +2.91, all at x −3.34.
	/// </summary>
	private static Vector3 GetSpawnPosition( int position )
	{
		var resRatio = (float) Screen.width / (float) Screen.height;
		var wideness = 1.5f + 3.69f * ( resRatio - 0.95164f ) / 2.1599998f;
		var pos = new Vector3 ( -3.34f, 0f, ( position - 1 ) * wideness );
		return pos;
	}

	/// <summary>
	/// Loads the mission's scenery scene. The first callback turns the hero camera on; the second
	/// keeps it dimmed.
	/// </summary>
	private static void SpawnScenery()
	{
		GameLogic.Instance.LoadScene( Mission.GetScenerySceneName(), true, () => 
		{
			ActivateHeroCamera();
		}, () => 
		{
			DeactivateHeroCamera();
		} );
	}

	/// <summary>
	/// The Unity truth test also treats a destroyed object as absent. The field is cleared so the
	/// next call does nothing.
	/// </summary>
	private static void DestroyScenery()
	{
		if ( SceneryGO )
		{
			GameObject.Destroy( SceneryGO );
			SceneryGO = null;
		}
	}

	private static GameObject SceneryGO = null;

	/// <summary>
	/// Rebuilds every party slot's UI, then the new-item counters, the auto and remove buttons, the
	/// fight-button state and the unused-slot warning. Returns true when no slot holds a hero. The
	/// selection dialogs' remove buttons call it after changing the party.
	/// </summary>
	public static bool LoadHeroInfo()
	{
		UnusedSlotsWarning = false;
		bool teamIsEmpty = true;
		bool heroWithoutWeaponInTeam = false;
		bool heroWithoutWeaponInTeamAndTutorialNeeded = false;
		bool unassignedHeroes = Player.Instance.HasUnusedHeroes();
		bool emptyAbilityInTeam = false;

		var party = Player.Instance.GetCurrentParty();
		var ownedHeroesCount = Player.Instance.CountOwnedHeroes();

		// The true argument includes inactive children, so animators in hidden slots are reset
		// too.
		var animators = UIManager.Instance.Find( "PreparationDialog" ).GetComponentsInChildren<Animator>( true );
		foreach ( var animator in animators )
		{
			animator.Rebind();
		}

		// Old previews are destroyed before the loop spawns one per filled slot, so reloads do not
		// pile up models.
		DestroyHeroGOs();

		for ( int i = 0; i < party.Count; i++ )
		{
			var heroItem = party[ i ];
			heroItem.IsNew = false;
			// A slot shows if it already holds a hero or enough heroes are owned. Example: with 2
			// owned heroes, empty slots 1 and 2 show (needing 1 and 2) but empty slot 0 (needing
			// 3) is hidden.
			var slotAvailable = heroItem.GetUnlockStatus() != UnlockStatus.EMPTY || ownedHeroesCount >= RequiredHeroesToUnlock[ i ];
			UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}Holder", i ), slotAvailable );

			if ( slotAvailable )
			{
				if ( heroItem.GetUnlockStatus() == UnlockStatus.EMPTY )
				{
					// An empty open slot is highlighted only while the player has heroes not
					// placed in the party.
					UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}Hero/Highlight", i ), unassignedHeroes );
					UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}Hero/InfoButton", i ), false );
					UIManager.Instance.SetCanvasText( string.Format( "PreparationHero{0}Hero/Text", i ), string.Empty );
					UIManager.Instance.SetCanvasText( string.Format( "PreparationHero{0}Hero/Level", i ), string.Empty );
					UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}Weapon", i ), false );
					for ( int j = 0; j < 3; j++ )
					{
						UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}Ability{1}", i, j ), false );
					}
				}
				else
				{
					// One filled slot is enough to make the team count as not empty.
					teamIsEmpty = false;
					
					SpawnHeroPreview( heroItem, i );

					UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}Hero/Highlight", i ), false );
					UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}Hero/InfoButton", i ), true );
					UIManager.Instance.SetSprite( UIManager.Instance.Find( string.Format( "PreparationHero{0}Hero/Image", i ) ), ResourceManager.Instance.LoadResource<Sprite>( heroItem.GetIconName() ) );
					UIManager.Instance.SetCanvasText( string.Format( "PreparationHero{0}Hero/Text", i ), heroItem.GetName() );
					UIManager.Instance.SetCanvasText( string.Format( "PreparationHero{0}Hero/Level", i ), string.Format( TextManager.GetText( "DisplayStatLVLLong" ), heroItem.GetLevel().ToString() ) );

					UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}Weapon", i ), true );

					var heroWeapon = heroItem.GetWeapon();

					if ( heroWeapon != null )
					{
						heroWeapon.IsNew = false;
						UIManager.Instance.SetCanvasText( string.Format( "PreparationHero{0}Weapon/Image/WeaponName", i ), heroWeapon.GetName() );
						// Null for resources without a circle sprite; the branch below then hides
						// the generates holder.
						Sprite image = GetResourceCircle( heroWeapon.GetGeneratedResource() );
						UIManager.Instance.EnableObject( UIManager.Instance.Find( string.Format( "PreparationHero{0}Weapon/Image/UpgradeBackground", i ) ), true );
						SetWeaponUpgradeUI( UIManager.Instance.Find( string.Format( "PreparationHero{0}Weapon/Image/UpgradeBackground/UpgradeHolder", i ) ), heroWeapon.GetLevel(), heroWeapon.GetRank() );
						// The upgrade marker needs both: the weapon can still level and the player
						// can pay for it.
						UIManager.Instance.EnableObject( UIManager.Instance.Find( string.Format( "PreparationHero{0}Weapon/Image/UpgradeAvailable", i ) ), heroWeapon.CanLevelUp() && heroWeapon.CanAffordUpgrade() );

						if ( image != null )
						{
							UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}Weapon/Image/GeneratesHolder", i ), true );
							UIManager.Instance.SetSprite( UIManager.Instance.Find( string.Format( "PreparationHero{0}Weapon/Image/GeneratesHolder/Generates", i ) ), image );
						}
						else
						{
							UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}Weapon/Image/GeneratesHolder", i ), false );
						}

						Sprite abilityIcon = null;
						
						if ( heroWeapon != null && heroWeapon.GetIconName() != null )
						{
							abilityIcon = ResourceManager.Instance.LoadResource<Sprite>( heroWeapon.GetIconName() );
						}
						// Falls back to the shared "none" icon when the weapon has no icon name or
						// the sprite fails to load.
						if ( abilityIcon == null )
						{
							abilityIcon = ResourceManager.Instance.LoadResource<Sprite>( "assets://abilities-icons/none" );
						}

						UIManager.Instance.SetSprite( UIManager.Instance.Find( string.Format( "PreparationHero{0}Weapon/Image/Ability/AbilityBackground/Image", i ) ), abilityIcon );

						UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}Weapon/Image/EmptySlot", i ), false );

						image = GetRarityIcon( heroWeapon.GetRarity() );
						// With no sprite, the rarity image keeps whatever was set before.
						if ( image != null )
						{
							UIManager.Instance.SetSprite( UIManager.Instance.Find( string.Format( "PreparationHero{0}Weapon/Image/Rarity", i ) ), image );
						}
					}
					else
					{
						// A hero without a weapon blocks the fight button further down.
						heroWithoutWeaponInTeam = true;
						UIManager.Instance.SetCanvasText( string.Format( "PreparationHero{0}Weapon/Image/WeaponName", i ), string.Empty );
						UIManager.Instance.EnableObject(UIManager.Instance.Find(string.Format("PreparationHero{0}Weapon/Image/UpgradeBackground", i)), false);
						UIManager.Instance.EnableObject( UIManager.Instance.Find( string.Format( "PreparationHero{0}Weapon/Image/UpgradeAvailable", i ) ), false );
						UIManager.Instance.SetSprite( UIManager.Instance.Find( string.Format( "PreparationHero{0}Weapon/Image/Ability/AbilityBackground/Image", i ) ), ResourceManager.Instance.LoadResource<Sprite>( "assets://abilities-icons/none" ) );

						UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}Weapon/Image/EmptySlot", i ), true );
					}

					var hasUnusedAbilities = Player.Instance.HasUnusedAbilities( heroItem );

					for ( int j = 0; j < 3; j++ )
					{
						var numAbils = Player.Instance.CountAbilitiesForHero( heroItem );
						var ability = heroItem.GetAbility( j );

						// A slot shows if it holds an ability or the hero owns more than j
						// abilities. Example: a hero owning 2 abilities shows slots 0 and 1 even
						// if empty; slot 2 shows only if filled.
						var enable = ( ability != null || numAbils > j );
						UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}Ability{1}", i, j ), enable );

						if ( enable )
						{
							if ( ability != null )
							{
								// Shown abilities lose their new flag, like the hero and weapon
								// above.
								ability.IsNew = false;
								UIManager.Instance.SetCanvasText( string.Format( "PreparationHero{0}Ability{1}/Image/AbilityName", i, j ), ability.GetName() );
								SetAbilityUpgradeUI( UIManager.Instance.Find( string.Format( "PreparationHero{0}Ability{1}/Image/UpgradeBackground/UpgradeHolder", i, j ) ), ability.GetLevel(), ability.GetRank() );

								UIManager.Instance.EnableObject( UIManager.Instance.Find( string.Format( "PreparationHero{0}Ability{1}/Image/UpgradeAvailable", i, j ) ), ability.CanLevelUp() && ability.CanAffordUpgrade());
								UIManager.Instance.EnableObject(UIManager.Instance.Find(string.Format("PreparationHero{0}Ability{1}/Image/UpgradeBackground", i, j)), true);

								Sprite abilityIcon = ResourceManager.Instance.LoadResource<Sprite>( ability.GetIconName() );
								if ( abilityIcon == null )
								{
									abilityIcon = ResourceManager.Instance.LoadResource<Sprite>( "assets://abilities-icons/none" );
								}
								UIManager.Instance.SetSprite( UIManager.Instance.Find( string.Format( "PreparationHero{0}Ability{1}/Image/Ability/AbilityBackground/Image", i, j ) ), abilityIcon );
								Battle.SetAbilityCosts( UIManager.Instance.Find( string.Format( "PreparationHero{0}Ability{1}/Image/Ability/AbilityCost", i, j ) ), ability.GetActivationCost(), AbilityResources.EMPTY );
								UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}Ability{1}/Image/EmptySlot", i, j ), false );
								UIManager.Instance.EnableObject(UIManager.Instance.Find(string.Format("PreparationHero{0}Ability{1}/Image/Rarity", i, j)), true);
								// The rarity is looked up in the ability database by name key, not
								// read from the equipped instance.
								var ability2 = AbilityDatabase.Instance.Get( ability.GetNameKey() );
								if ( ability2 != null )
								{
									abilityIcon = GetRarityIcon(ability2.Rarity);
									if ( abilityIcon != null )
									{
										UIManager.Instance.SetSprite( UIManager.Instance.Find( string.Format( "PreparationHero{0}Ability{1}/Image/Rarity", i, j ) ), abilityIcon );
									}
								}
							}
							else
							{
								// Any empty visible ability slot in the team turns on the
								// unused-slot warning.
								emptyAbilityInTeam = true;
								UIManager.Instance.SetCanvasText( string.Format( "PreparationHero{0}Ability{1}/Image/AbilityName", i, j ), string.Empty );
								UIManager.Instance.EnableObject(UIManager.Instance.Find(string.Format("PreparationHero{0}Ability{1}/Image/UpgradeBackground", i, j)), false);
								UIManager.Instance.EnableObject( UIManager.Instance.Find( string.Format( "PreparationHero{0}Ability{1}/Image/UpgradeAvailable", i, j ) ), false );
								UIManager.Instance.SetSprite( UIManager.Instance.Find( string.Format( "PreparationHero{0}Ability{1}/Image/Ability/AbilityBackground/Image", i, j ) ), ResourceManager.Instance.LoadResource<Sprite>( "assets://abilities-icons/none" ) );
								Battle.SetAbilityCosts( UIManager.Instance.Find( string.Format( "PreparationHero{0}Ability{1}/Image/Ability/AbilityCost", i, j ) ), AbilityResources.EMPTY, AbilityResources.EMPTY );
								// The empty-slot marker shows only if the player has an unused
								// ability this hero could equip.
								UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}Ability{1}/Image/EmptySlot", i, j ), hasUnusedAbilities );
								UIManager.Instance.EnableObject(UIManager.Instance.Find(string.Format("PreparationHero{0}Ability{1}/Image/Rarity", i, j)), false);
							}
						}
					}
				}
			}
		}

		// New and empty indicator
		for ( int i = 0; i < party.Count; i++ )
		{
			// Second pass: sets the new-item counters once the first pass has cleared the new
			// flags on shown items.
			var heroItem = party[ i ];
			var slotAvailable = heroItem.GetUnlockStatus() != UnlockStatus.EMPTY || ownedHeroesCount >= RequiredHeroesToUnlock[ i ];
			if ( slotAvailable )
			{
				// Both counters start hidden and are turned on below only when there is something
				// to count.
				UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}AbilityCount", i ), false );
				UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}WeaponCount", i ), false );

				if ( heroItem.GetUnlockStatus() != UnlockStatus.EMPTY )
				{
					var ownedAbilities = Player.Instance.CountAbilitiesForHero( heroItem );
					var numNewAbilities = Player.Instance.CountNewAbilitiesForHero( heroItem );
					// The new-ability counter appears only when the hero owns at least 3
					// abilities, enough for every slot.
					if ( numNewAbilities > 0 && ownedAbilities >= 3 )
					{
						UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}AbilityCount", i ), true );
						UIManager.Instance.SetCanvasText( string.Format( "PreparationHero{0}AbilityCount/Text", i ), numNewAbilities.ToString() );
					}

					var numNewWeapons = Player.Instance.CountNewWeaponsForHero( heroItem );
					if ( numNewWeapons > 0 )
					{
						UIManager.Instance.EnableObject( string.Format( "PreparationHero{0}WeaponCount", i ), true );
						UIManager.Instance.SetCanvasText( string.Format( "PreparationHero{0}WeaponCount/Text", i ), numNewWeapons.ToString() );
					}
				}
			}
		}

		var autoGO = UIManager.Instance.Find("PreparationDialog/AutoButton");
		// Auto-fill and remove-all are available only with at least 3 owned heroes.
		UIManager.Instance.EnableButton(autoGO, ownedHeroesCount >= 3);
		var rmGO = UIManager.Instance.Find("PreparationDialog/RemoveButton");
		UIManager.Instance.EnableButton(rmGO, ownedHeroesCount >= 3);

		// Either unplaced heroes or an empty ability slot triggers the warning. When both hold,
		// the unplaced-heroes text wins.
		UnusedSlotsWarning = emptyAbilityInTeam || unassignedHeroes;
		string fightButtonReason = string.Empty;
		if ( unassignedHeroes )
		{
			UnusedSlotsWarningText = TextManager.GetText( "FightWarningUnusedHeroes" );
		}
		else if ( emptyAbilityInTeam )
		{
			UnusedSlotsWarningText = TextManager.GetText( "FightWarningEmptyAbilitySlots" );
		}

		if ( teamIsEmpty )
		{
			fightButtonReason = TextManager.GetText( "FightDisabledPartyEmpty" );
		}

		// Comes after the empty-team check, so the no-weapon reason replaces the empty-party
		// reason. Only a team with at least one hero can set this flag.
		if ( heroWithoutWeaponInTeam )
		{
			fightButtonReason = TextManager.GetText( "FightDisabledHeroWithoutWeapon" );
		}

		UIManager.Instance.SetCanvasText( UIManager.Instance.Find( "PreparationDialog/FightButtonReason/Text" ), fightButtonReason );
		// The reason panel starts invisible each reload.
		UIManager.Instance.Find( "PreparationDialog/FightButtonReason" ).GetComponent<CanvasGroup>().alpha = 0f;

		var fightButtonGO = UIManager.Instance.Find("PreparationDialog/FightButton");
		if ( teamIsEmpty || heroWithoutWeaponInTeam )
		{
			UIManager.Instance.EnableButton(fightButtonGO, false);
			// While the fight button is disabled, the invisible reason panel catches pointer
			// events; otherwise clicks pass through it.
			UIManager.Instance.Find( "PreparationDialog/FightButtonReason" ).GetComponent<CanvasGroup>().blocksRaycasts = true;
		}
		else
		{
			UIManager.Instance.EnableButton(fightButtonGO, true);
			UIManager.Instance.Find( "PreparationDialog/FightButtonReason" ).GetComponent<CanvasGroup>().blocksRaycasts = false;
		}

		// Runs only while the saved upgrade-tutorial flag is 0. It is set to 1 and a save is
		// scheduled, so it plays at most once per save.
		if ( heroWithoutWeaponInTeamAndTutorialNeeded && GameLogic.Instance.StuffDoneFlags.GetFlagAsInt( StuffDoneFlags.UPGRADE_TUTORIAL, 0 ) == 0 )
		{
			Conversation conversation = new Conversation( new ConversationElement[]
			{
				new ConversationLine( "UpgradeTutorial_Step1", ConversationSide.LEFT ),
				new ConversationShow( true ),
				new ConversationLine( "UpgradeTutorial_Step2", ConversationSide.LEFT ),
				new ConversationShow( true )
			} );
			ConversationManager.Instance.StartConversation( conversation );
			GameLogic.Instance.StuffDoneFlags.SetFlag( StuffDoneFlags.UPGRADE_TUTORIAL, 1 );
			GameLogic.Instance.ScheduleSaveGame();
		}

		return teamIsEmpty;
	}
	
	/// <summary>
	/// Maps red, yellow, green and blue to their attack icons; any other resource gets the "none"
	/// icon.
	/// </summary>
	private static Sprite GetAttackIcon(AbilityResource resource)
	{
		switch (resource)
		{
		case AbilityResource.BLUE:
			return ResourceManager.Instance.LoadResource<Sprite>("assets://abilities-icons/attack_blue");
		case AbilityResource.RED:
			return ResourceManager.Instance.LoadResource<Sprite>("assets://abilities-icons/attack_red");
		case AbilityResource.YELLOW:
			return ResourceManager.Instance.LoadResource<Sprite>("assets://abilities-icons/attack_yellow");
		case AbilityResource.GREEN:
			return ResourceManager.Instance.LoadResource<Sprite>("assets://abilities-icons/attack_green");
		default:
			return ResourceManager.Instance.LoadResource<Sprite>("assets://abilities-icons/none");
		}
	}

	/// <summary>
	/// Any rarity not listed falls back to the same sprite as COMMON, so this never picks a sprite
	/// by default to null.
	/// </summary>
	public static Sprite GetRarityIcon(EquipmentRarity rarity)
	{
		switch( rarity )
		{
		case EquipmentRarity.COMMON:
			return ResourceManager.Instance.LoadSprite( "Textures/UI/atlas", "atlas_57" );
		case EquipmentRarity.UNCOMMON:
			return ResourceManager.Instance.LoadSprite( "Textures/UI/atlas", "atlas_58" );
		case EquipmentRarity.EXOTIC:
			return ResourceManager.Instance.LoadSprite( "Textures/UI/atlas", "atlas_59" );
		case EquipmentRarity.UNIQUE:
			return ResourceManager.Instance.LoadSprite( "Textures/UI/atlas", "atlas_60" );
		case EquipmentRarity.MYTHICAL:
			return ResourceManager.Instance.LoadSprite( "Textures/UI/atlas", "atlas_61" );
		}

		return ResourceManager.Instance.LoadSprite( "Textures/UI/atlas", "atlas_57" );
	}

	/// <summary>
	/// Returns a circle sprite only for red, yellow, green and blue, and null for any other
	/// resource, which callers use to hide the holder.
	/// </summary>
	public static Sprite GetResourceCircle(AbilityResource resource)
	{
		switch (resource)
		{
		case AbilityResource.RED:
			return ResourceManager.Instance.LoadSprite("Textures/UI/Battle/BattleGUI_atlas", "BattleGUI_atlas_17");
		case AbilityResource.YELLOW:
			return ResourceManager.Instance.LoadSprite("Textures/UI/Battle/BattleGUI_atlas", "BattleGUI_atlas_18");
		case AbilityResource.GREEN:
			return ResourceManager.Instance.LoadSprite("Textures/UI/Battle/BattleGUI_atlas", "BattleGUI_atlas_16");
		case AbilityResource.BLUE:
			return ResourceManager.Instance.LoadSprite("Textures/UI/Battle/BattleGUI_atlas", "BattleGUI_atlas_13");
		}

		return null;
	}

	/// <summary>
	/// The weapon bar uses its own level and empty sprites but shares the rank sprites with the
	/// ability bar.
	/// </summary>
	public static void SetWeaponUpgradeUI(GameObject holder, int level, int rank)
	{
		SetUpgradeUI(holder, level, rank, "Textures/UI/atlas", "atlas_6", "atlas_7", "atlas_8", 
			"atlas_12", "atlas_13", "atlas_14", 
			"atlas_21", "atlas_22", "atlas_23");
	}

	public static void SetAbilityUpgradeUI(GameObject holder, int level, int rank)
	{
		SetUpgradeUI(holder, level, rank, "Textures/UI/atlas", "atlas_24", "atlas_25", "atlas_26", 
			"atlas_12", "atlas_13", "atlas_14", 
			"atlas_33", "atlas_34", "atlas_35");
	}

	/// <summary>
	/// Paints the pip bar. Indexes below level use level sprites; indexes from level up to rank use
	/// rank sprites; the rest use empty sprites. Index 0 takes the left cap, 9 the right cap,
	/// others the middle. Example: level 3 and rank 5 give three level pips (0–2), two rank pips
	/// (3–4) and five empty pips (5–9). If level is at least rank, no rank pips appear.
	/// </summary>
	public static void SetUpgradeUI(GameObject holder, int level, int rank, string atlas, 
		string levelLeft, string levelMid, string levelRight,
		string rankLeft, string rankMid, string rankRight,
		string noneLeft, string noneMid, string noneRight)
	{
		// A null or destroyed holder is skipped.
		if (!holder)
			return;

		string imageName;
		var holderT = holder.transform;
		for (int i = 0; i < NUMBER_OF_UPGRADE_SLOTS; i++)
		{
			if (i < level)
			{
				imageName = (i == 0) ? levelLeft : (i == 9) ? levelRight : levelMid;
			}
			else if (i < rank)
			{
				imageName = (i == 0) ? rankLeft : (i == 9) ? rankRight : rankMid;
			}
			else
			{
				imageName = (i == 0) ? noneLeft : (i == 9) ? noneRight : noneMid;					
			}

			var image = ResourceManager.Instance.LoadSprite(atlas, imageName);
			if (image != null)
			{
				// Pips are found by child name Upgrade{i}; a missing child or sprite leaves that
				// pip as it was.
				var childT = holderT.Find(string.Format("Upgrade{0}", i));
				if (childT)
				{
					UIManager.Instance.SetSprite(childT.gameObject, image);
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds a cost display. It removes the old icons, then adds icons in the order of types.
	/// Colourless cost is one icon with its count as text; each coloured unit gets its own icon.
	/// Example: 2 red and 3 colourless gives two red icons and then one colourless icon showing
	/// "3".
	/// </summary>
	public static void SetAbilityCosts(GameObject costHolder, AbilityResources cost)
	{
		List<GameObject> children = new List<GameObject>();

		// Clear previous
		foreach (Transform child in costHolder.transform)
		{
			children.Add(child.gameObject);
		}
		// Destroy is deferred until the end of the frame, so the old icons are still children
		// while the new ones are added. They are collected into a list first so the hierarchy is
		// not changed during enumeration.
		children.ForEach(child => GameObject.Destroy(child));

		// Make new display

		if (cost != null)
		{
			for (int i = 0; i < types.Length; i++)
			{
				// A resource whose amount is 0 or less adds nothing.
				int amount = (cost.GetResource(types[i]));
				if (amount > 0)
				{
					switch (types[i])
					{
					case AbilityResource.NONE:
					case AbilityResource.COLOURLESS:
						AddCostResourceUI("Prefabs/UI/MainMenu/PartyScreen/ColorlessCost", costHolder, amount);
						break;
					case AbilityResource.RED:
						for (int j = 0; j < amount; j++)
						{
							AddCostResourceUI("Prefabs/UI/MainMenu/PartyScreen/RedCost", costHolder, 1);
						}
						break;
					case AbilityResource.YELLOW:
						for (int j = 0; j < amount; j++)
							AddCostResourceUI("Prefabs/UI/MainMenu/PartyScreen/YellowCost", costHolder, 1);
						break;
					case AbilityResource.GREEN:
						for (int j = 0; j < amount; j++)
							AddCostResourceUI("Prefabs/UI/MainMenu/PartyScreen/GreenCost", costHolder, 1);
						break;
					case AbilityResource.BLUE:
						for (int j = 0; j < amount; j++)
							AddCostResourceUI("Prefabs/UI/MainMenu/PartyScreen/BlueCost", costHolder, 1);
						break;
					case AbilityResource.PURPLE:
						for (int j = 0; j < amount; j++)
							AddCostResourceUI("Prefabs/UI/MainMenu/PartyScreen/YellowCost", costHolder, 1);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Spawns one cost icon under costHolder. The text child is set only when amount is above 1, so
	/// single icons keep the prefab's text.
	/// </summary>
	private static void AddCostResourceUI(string prefabName, GameObject costHolder, int amount)
	{
		if (costHolder)
		{
			var resourceGO = ResourceManager.Instance.SpawnResource(prefabName);
			if (resourceGO)
			{
				if (amount > 1)
				{
					var textT = resourceGO.transform.Find("Text");
					if (textT)
					{
						UIManager.Instance.SetCanvasText(textT.gameObject, string.Format("{0}", amount));
					}
				}

				// After reparenting, local scale and position are forced so the icon fits the
				// holder's layout whatever its world transform was.
				resourceGO.transform.SetParent(costHolder.transform);
				resourceGO.transform.localScale = GameLogic.AutoLocalScale;
				resourceGO.transform.localPosition = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// Fills the selection list with heroes for party slot i, wires the remove button for that
	/// slot, and opens the dialog.
	/// </summary>
	public static void LoadHeroesInSelection(int i)
	{
		UIManager.Instance.EnableObject("SelectItemDialogBackground/RemoveButton",true);
		
		UIManager.Instance.SetCanvasText("SelectItemDialogBackground/Title", TextManager.GetText("SelectHero"));
		var heroesListGO = UIManager.Instance.Find("SelectionHolder/Holder/List");
		heroesListGO.GetComponent<GridLayoutGroup>().cellSize = new Vector2(90, 90);
		ScrollRect selectionScrollRect = GameObject.Find("SelectionHolder/Holder").GetComponent<ScrollRect>();

		// Clear the previous entries, if any
		GameObject currentlyEquippedUI = null;
		List<GameObject> children = new List<GameObject>(); 
		foreach(Transform child in heroesListGO.transform)
		{
			children.Add(child.gameObject);
		}
		// DestroyImmediate removes the old entries at once, so the grid lays out only the entries
		// added below.
		children.ForEach(child => GameObject.DestroyImmediate(child));

		var party = Player.Instance.GetCurrentParty();
		var currentHeroInSlot = party[i];

		var removeButton = UIManager.Instance.GetComponent<Button>("SelectItemDialogBackground/RemoveButton");
		if ( removeButton)
		{
			removeButton.onClick.RemoveAllListeners();
			removeButton.onClick.AddListener( () =>
			{
				// The lambda captures the hero in the slot when the list was built, and reloads
				// the preparation UI after removing it.
				Player.Instance.RemoveHeroFromParty(currentHeroInSlot);
				Analytics.Instance.GenericSendEvent("Preparation", "RemoveHero", currentHeroInSlot.GetNameKey(), i, true);
				LoadHeroInfo();
				MainMenuLogic.Instance.CloseSelectItemDialog(UIManager.Instance.Find("SelectItemDialog"));
			});
		}

		// Determine what heroes are already in the team (but not in this specific slot) to disable them in the UI
		List<Hero> otherHeroesInTeam = new List<Hero>();
		foreach(var hero in party)
		{
			if (hero != currentHeroInSlot)
			{
				otherHeroesInTeam.Add(hero);
			}
		}

		// Only heroes whose status is BATTLE or PARTY are offered, sorted by display name.
		var mainHeroes2 = Player.Instance.GetHeroes().Where(a => a.GetUnlockStatus() == UnlockStatus.BATTLE || a.GetUnlockStatus() == UnlockStatus.PARTY).ToList();

		mainHeroes2 = mainHeroes2.OrderBy(a => a.GetName()).ToList();

		foreach (var hero in mainHeroes2)
		{
			GameObject item = ResourceManager.Instance.SpawnResource("Prefabs/UI/MainMenu/LoadoutDialog/HeroesLoadoutListItem");
			item.transform.SetParent(heroesListGO.transform);
			item.transform.localScale = GameLogic.AutoLocalScale;
			item.transform.localPosition = Vector3.zero;

			HeroLoadoutObjectScript heroLoadoutScript = item.GetComponent<HeroLoadoutObjectScript>();
			heroLoadoutScript.InitObject(item, hero, i);

			// Highlights current hero for easy spotting
			if (currentHeroInSlot == hero)
			{
				currentlyEquippedUI = item;
				var button = item.GetComponent<Button>();
				var colors = button.colors;
				// The slot's current hero is shown brighter by doubling the button's colour
				// multiplier.
				colors.colorMultiplier = 2f;
				button.colors = colors;
			}
			// Disable heroes already in the team
			else if (otherHeroesInTeam.Contains(hero))
			{
				// Heroes already in another slot stay listed but cannot be clicked and are greyed
				// out.
				var button = item.GetComponent<Button>();
				button.interactable = false;
				heroLoadoutScript.enabled = false;
				UIManager.Instance.MakeGrayscale(item, true);
			}
		}

		// Resets the scroll to the start; unlike the weapon and ability lists, this list does not
		// scroll to the current hero.
		selectionScrollRect.normalizedPosition = new Vector2(0, 0);

		MainMenuLogic.Instance.OpenSelectItemDialog("SelectItemDialog");

	}

	/// <summary>
	/// Rebuilds the weapon list for the slot chosen by the last LoadWeaponsInSelection.
	/// </summary>
	public static void RefreshWeaponsList()
	{
		LoadWeaponsInSelection( HeroIndex );
	}

	/// <summary>
	/// Fills the selection list with weapons hero i can equip and marks those held by any party
	/// member. The remove button is hidden, so a weapon can only be swapped.
	/// </summary>
	public static void LoadWeaponsInSelection(int i)
	{
		UIManager.Instance.EnableObject("SelectItemDialogBackground/RemoveButton",false);
		
		// Stored before the empty-slot check, so a refresh targets this slot even when the method
		// returns early.
		HeroIndex = i;
		var party = Player.Instance.GetCurrentParty();
		var currentHero = party[i];

		if (currentHero == null || currentHero.GetUnlockStatus() == UnlockStatus.EMPTY)
		{
			// An empty slot returns before the dialog is opened.
			return;
		}

		var currentWeapon = currentHero.GetWeapon();

		UIManager.Instance.SetCanvasText("SelectItemDialogBackground/Title", TextManager.GetText("SelectWeapon"));
		List<Weapon> weaponList = Player.Instance.GetOwnedWeapons().Values.ToList();
		
		var weaponListGO = UIManager.Instance.Find("SelectionHolder/Holder/List");
		weaponListGO.GetComponent<GridLayoutGroup>().cellSize = new Vector2(150, 90);
		ScrollRect selectionScrollRect = GameObject.Find("SelectionHolder/Holder").GetComponent<ScrollRect>();

		// Clear the previous entries, if any
		GameObject currentlyEquippedUI = null;
		List<GameObject> children = new List<GameObject>(); 
		foreach(Transform child in weaponListGO.transform)
		{
			children.Add(child.gameObject);
		}
		children.ForEach(child => GameObject.DestroyImmediate(child));

		List<Weapon> weaponsInUse = new List<Weapon>();
		foreach (var ability in party)
		{
			// Heroes without a weapon add null, which matches no listed weapon.
			weaponsInUse.Add(ability.GetWeapon());
		}

		// Only weapon types the hero can equip get an entry; the rest are left out.
		foreach (var weapon in weaponList)
		{
			if (currentHero.CanEquipWeaponType(weapon.GetWeaponType()))
			{
				GameObject item = ResourceManager.Instance.SpawnResource("Prefabs/UI/MainMenu/LoadoutDialog/WeaponLoadoutListItem");
				item.transform.SetParent(weaponListGO.transform);
				item.transform.localScale = GameLogic.AutoLocalScale;
				item.transform.localPosition = Vector3.zero;

				WeaponLoadoutObjectScript weaponsLoadoutScript = item.GetComponent<WeaponLoadoutObjectScript>();
				weaponsLoadoutScript.InitWeaponObject(item, weapon, i);

				if (weapon == currentWeapon)
				{
					currentlyEquippedUI = item;
				}

				// Hide equipped indicator on unused weapons
				if (!weaponsInUse.Contains(weapon))
				{
					var indicator = item.transform.Find("Image/Equipped");
					if (indicator)
					{
						UIManager.Instance.EnableObject(indicator.gameObject, false);
					}
				}
			}
		}

		if (currentlyEquippedUI != null)
		{
			// The canvas layout is refreshed first so the entry has its real position before the
			// list scrolls to it.
			Canvas.ForceUpdateCanvases();
			
			ScrollSelectionTo ( currentlyEquippedUI );
		}
		else
		{
			selectionScrollRect.horizontalNormalizedPosition = 0f;
		}
		MainMenuLogic.Instance.OpenSelectItemDialog("SelectItemDialog");
	}

	/// <summary>
	/// Rebuilds the ability list for the slot and position chosen by the last
	/// LoadAbilitiesInSelection.
	/// </summary>
	public static void RefreshAbilitiesList()
	{
		LoadAbilitiesInSelection( HeroIndex, AbilityIndex );
	}

	/// <summary>
	/// Fills the selection list with abilities hero i can equip for slot abilityPos. The remove
	/// button is wired to empty that slot, and the dialog is opened.
	/// </summary>
	public static void LoadAbilitiesInSelection(int i, int abilityPos)
	{
		UIManager.Instance.EnableObject("SelectItemDialogBackground/RemoveButton",true);
		
		HeroIndex = i;
		// Stored before the empty-slot check, so RefreshAbilitiesList reuses these values even
		// after an early return.
		AbilityIndex = abilityPos;
		var party = Player.Instance.GetCurrentParty();
		var hero = party[i];

		if (hero == null || hero.GetUnlockStatus() == UnlockStatus.EMPTY)
		{
			return;
		}

		var ownedAbilities = Player.Instance.GetOwnedAbilities().Values.ToList();

		UIManager.Instance.SetCanvasText("SelectItemDialogBackground/Title", TextManager.GetText("SelectAbility"));
		var abilityListGO = UIManager.Instance.Find("SelectionHolder/Holder/List");
		abilityListGO.GetComponent<GridLayoutGroup>().cellSize = new Vector2(150, 90);
		ScrollRect selectionScrollRect = GameObject.Find("SelectionHolder/Holder").GetComponent<ScrollRect>();

		// Clear the previous entries, if any
		List<GameObject> children = new List<GameObject>(); 
		foreach(Transform child in abilityListGO.transform)
		{
			children.Add(child.gameObject);
		}
		children.ForEach(child => GameObject.DestroyImmediate(child));

		var removeButton = UIManager.Instance.GetComponent<Button>("SelectItemDialogBackground/RemoveButton");
		if ( removeButton)
		{
			removeButton.onClick.RemoveAllListeners();
			removeButton.onClick.AddListener( () =>
			{
				// Clears only the ability slot that opened this list, then reloads the preparation
				// UI.
				hero.SetAbility( null, abilityPos );
				Analytics.Instance.GenericSendEvent("Preparation", "RemoveAbility", hero.GetNameKey(), abilityPos, true);
				LoadHeroInfo();
				MainMenuLogic.Instance.CloseSelectItemDialog(UIManager.Instance.Find("SelectItemDialog"));
			});
		}

		GameObject currentlyEquippedUI = null;
		
		List<ActiveAbility> abilitiesInUse = new List<ActiveAbility>();
		foreach (var hero2 in party)
		{
			if ( hero2 != null && hero2.GetUnlockStatus() != UnlockStatus.EMPTY )
			{
				for ( int j = 0; j < 3; j++ )
				{
					// The slot being replaced is left out, so its ability counts as in use only if
					// another slot also holds it.
					if ( hero2 != hero || j != abilityPos ) // ignore ability currently being replaced
					{
						var ability = hero2.GetAbility(j);
						// Empty slots add null, which matches no listed ability.
						abilitiesInUse.Add(ability);
					}
				}
			}
		}

		List<ActiveAbility> applicableAbilityList = new List<ActiveAbility>();
		foreach (var ability in ownedAbilities)
		{
			if ( ability.HeroCanEquip( hero ) )
				applicableAbilityList.Add(ability);
		}
		// Sorts the list by display name with a culture-aware string comparison.
		applicableAbilityList.Sort((x, y) => x.GetName().CompareTo(y.GetName()));

		foreach (var ability in applicableAbilityList)
		{
			GameObject item = ResourceManager.Instance.SpawnResource("Prefabs/UI/MainMenu/LoadoutDialog/AbilityLoadoutListItem");
			item.transform.SetParent(abilityListGO.transform);
			item.transform.localScale = GameLogic.AutoLocalScale;
			item.transform.localPosition = Vector3.zero;

			AbilityLoadoutObjectScript abilityLoadoutScript = item.GetComponent<AbilityLoadoutObjectScript>();
			abilityLoadoutScript.InitAbilityObject(item, ability, i, abilityPos);

			// Highlights current ability for easy spotting
			if (hero.GetAbility(AbilityIndex) == ability)
			{
				currentlyEquippedUI = item;
			}
			// Hide equipped indicator on unused abilities
			else if (!abilitiesInUse.Contains(ability))
			{
				var indicator = item.transform.Find("Frame/AbilityEquipped");
				if (indicator)
				{
					UIManager.Instance.EnableObject(indicator.gameObject, false);
				}
			}
		}

		if (currentlyEquippedUI != null)
		{
			Canvas.ForceUpdateCanvases();
			ScrollSelectionTo ( currentlyEquippedUI );
		}
		else
		{
			selectionScrollRect.horizontalNormalizedPosition = 0f;
		}
		MainMenuLogic.Instance.OpenSelectItemDialog("SelectItemDialog");
	}

	/// <summary>
	/// Gives every active Image under parent, parent included, the grayscale sprite material.
	/// </summary>
	private static void MakeGrayscale(GameObject parent)
	{
		Image[] images = parent.GetComponentsInChildren<Image>();
		for (int i = 0; i < images.Length; i++) 
		{
			images[i].material = ResourceManager.Instance.LoadResource<Material>("Materials/SpritesGrayscale");
		}
	}

	/// <summary>
	/// Scrolling is handed to the centring script on the selection holder.
	/// </summary>
	private static void ScrollSelectionTo( GameObject go )
	{
		UIManager.Instance.Find( "SelectItemDialogBackground/SelectionHolder/Holder" ).GetComponent<ScrollCenterScript>().ScrollTo( go );
	}
	
	/// <summary>
	/// Shows the player's current amount and what would remain after paying the mission's cost, or
	/// a not-enough message. Arena missions pay with tokens, all others with energy. Example: 20
	/// energy and a cost of 6 shows 20 and 14; 4 energy and a cost of 6 gives −2 and the not-enough
	/// text.
	/// </summary>
	private static void DisplayEnergyUsage()
	{
		if ( Mission.IsArenaMission() )
		{
			var cost = MissionManager.Instance.GetTotalEnergyCost( Mission, Difficulty );
			var curEnergy = TokenManager.Instance.GetCurrentToken();
			// Zero remaining still counts as affordable; only a negative result shows the
			// not-enough text.
			var remaining = curEnergy - cost;
			if ( remaining >= 0 )
			{
				UIManager.Instance.SetCanvasText( UIManager.Instance.Find( "MissionEnergyUsage" ), string.Format( TextManager.GetText( "EquipmentStatChangeLower" ), curEnergy, remaining ) );
			}
			else
			{
				UIManager.Instance.SetCanvasText( UIManager.Instance.Find( "MissionEnergyUsage" ), TextManager.GetText( "NotEnoughTokens" ) );
			}
			UIManager.Instance.SetSprite( UIManager.Instance.Find( "PreparationDialog/EnergyUsage/RawImage" ), ResourceManager.Instance.LoadResource<Sprite>( "Textures/UI/Battle/AbilityCost/cost_backdrop_00" ) );
		}
		else
		{
			var cost = MissionManager.Instance.GetTotalEnergyCost( Mission, Difficulty );
			var curEnergy = EnergyManager.Instance.GetCurrentEnergy();
			var remaining = curEnergy - cost;
			if ( remaining >= 0 )
			{
				UIManager.Instance.SetCanvasText( UIManager.Instance.Find( "MissionEnergyUsage" ), string.Format( TextManager.GetText( "EquipmentStatChangeLower" ), curEnergy, remaining ) );
			}
			else
			{
				UIManager.Instance.SetCanvasText( UIManager.Instance.Find( "MissionEnergyUsage" ), TextManager.GetText( "NotEnoughEnergy" ) );
			}
			UIManager.Instance.SetSprite( UIManager.Instance.Find( "PreparationDialog/EnergyUsage/RawImage" ), ResourceManager.Instance.LoadSprite( "Textures/UI/atlas", "atlas_56" ) );
		}
	}
}
