/*
 * Runs the missions screen state. On entry it labels the difficulty buttons, starts menu music,
 * selects a world and shows a one-time tutorial. Selecting a world loads that world's asset
 * bundles first. Only then does it set the map background, the new-content badges and the
 * difficulty, and rebuild the world list. SetDifficulty rebuilds the zone map icons, and those
 * icons feed zone selection, the mission list, the reward info panel and battle launch. LoopAction
 * rebuilds the free shop list when a refresh has been scheduled. It also polls each shop entry.
 * Every rebuild destroys the GameObjects it spawned last time before spawning new ones.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;
using System;

public class MissionsGameState : GameState
{
	/// <summary>
	/// Caches the UI objects it needs by name, once, and hides the mission list. It also schedules
	/// a shop refresh, so the first LoopAction builds the shop list. The screen stays disabled
	/// until EntryAction enables it.
	/// </summary>
	public MissionsGameState(GameStateManager manager) : base(manager)
	{
		WorldsList = UIManager.Instance.Find( "WorldsList" );
		ShopList = UIManager.Instance.Find( "ChestsList" );
		MissionList = UIManager.Instance.Find( "MissionsList" );
		MissionMapIconHolder = UIManager.Instance.Find( "MapIcons" );
		MapScrollScript = UIManager.Instance.Find( "MapScroll" ).GetComponent<ScrollCenterScript>();
		CompletionRewardsList = UIManager.Instance.Find( "CompletionRewardsList" );
		RepeatableRewardsList = UIManager.Instance.Find( "RepeatableRewardsList" );
		LootList = UIManager.Instance.Find( "DungeonCompleteRewards" );
		UIManager.Instance.ToggleCanvasGroup( "MissionListHolder", false );
		ScheduleRefresh();
		UIManager.Instance.EnableObject( "NewMissionsScreen", false );
	}

	/// <summary>
	/// Null means no zone is chosen; SetDifficulty resets it whenever the difficulty changes.
	/// </summary>
	Zone SelectedZone;
	/// <summary>
	/// Only meaningful together with SelectedZone; SetSelectedZone sets both.
	/// </summary>
	int SelectedZoneIndex;
	World SelectedWorld;
	/// <summary>
	/// Set by OnClickedBattle to true when the launched mission had not yet been completed. While
	/// it is true, RefreshMapIcons drops the fight button and marks no zone icon as selected.
	/// </summary>
	bool LastMissionWasNew = false;
	List<GameObject> ZoneItems = new List<GameObject>();
	/// <summary>
	/// Rebuilt by every RefreshMapIcons and holds only unlocked zones, so ScrollToZone finds
	/// nothing for a locked zone.
	/// </summary>
	Dictionary<Zone, ZoneMapObjectScript> ZoneToMapIcon = new Dictionary<Zone, ZoneMapObjectScript>();
	List<GameObject> RepeatableRewardsItems = new List<GameObject>();
	List<GameObject> CompletionRewardsItems = new List<GameObject>();
	List<GameObject> LootItems = new List<GameObject>();
	List<GameObject> ShopListItems = new List<GameObject>();
	/// <summary>
	/// Kept in the same order as ShopListItems, which follows the sorted shop items.
	/// </summary>
	List<ShopObjectScript> ShopScripts = new List<ShopObjectScript>();
	public GameObject SelectedFightButton;

	DifficultyTier SelectedDifficulty;
	GameObject WorldsList;
	GameObject MissionList;
	GameObject MissionMapIconHolder;
	ScrollCenterScript MapScrollScript;
	RectTransform MissionsRectTransform;
	GameObject RepeatableRewardsList;
	GameObject CompletionRewardsList;
	GameObject LootList;
	GameObject ShopList;
	public ShopItem SelectedItem;
	/// <summary>
	/// True while RefreshShopList rebuilds the lists; LoopAction skips shop polling while it is
	/// set.
	/// </summary>
	bool Refreshing = false;


	public static MissionsGameState Instance
	{
		// The as cast yields null when the state found is not a MissionsGameState.
		get { return GameLogic.Instance.GameStateManager.FindGameState( GameStateEnum.MISSIONS ) as MissionsGameState; }
	}

	public override GameStateEnum GetName()
	{
		return GameStateEnum.MISSIONS;
	}

	public override bool EntryAction()
	{
		UIManager.Instance.EnableObject( "NewMissionsScreen", true );
		// Each difficulty has a normal and a selected button, and SetDifficulty shows only one of
		// each pair, so both get the same localized label.
		UIManager.Instance.Find( "NormalButton" ).GetComponentInChildren<Text>().text = TextManager.GetText( "DifficultyTier_" + DifficultyTier.NORMAL.ToString() );
		UIManager.Instance.Find( "NormalSelectedButton" ).GetComponentInChildren<Text>().text = TextManager.GetText( "DifficultyTier_" + DifficultyTier.NORMAL.ToString() );
		UIManager.Instance.Find( "HardButton" ).GetComponentInChildren<Text>().text = TextManager.GetText( "DifficultyTier_" + DifficultyTier.HARD.ToString() );
		UIManager.Instance.Find( "HardSelectedButton" ).GetComponentInChildren<Text>().text = TextManager.GetText( "DifficultyTier_" + DifficultyTier.HARD.ToString() );
		UIManager.Instance.Find( "VeryHardButton" ).GetComponentInChildren<Text>().text = TextManager.GetText( "DifficultyTier_" + DifficultyTier.VERY_HARD.ToString() );
		UIManager.Instance.Find( "VeryHardSelectedButton" ).GetComponentInChildren<Text>().text = TextManager.GetText( "DifficultyTier_" + DifficultyTier.VERY_HARD.ToString() );

		// An empty Menu_Music means no menu track has been chosen yet, so a new one is picked;
		// otherwise the stored track is resumed.
		if (SoundManager.Instance.Menu_Music == string.Empty) {
			SoundManager.Instance.SetNewMenuMusic();
		} else {
			SoundManager.Instance.SetBackgroundMusic(SoundManager.Instance.Menu_Music);
		}
		SoundManager.Instance.PauseBackground(false);

		UIManager.Instance.EnableObject( "MainMenuMissions", false );
		UIManager.Instance.ToggleCanvasGroup( "NewMissionsScreen", true );
		// The arena world is never shown on this screen. CurrentWorld is replaced with the base
		// "World" before it is selected.
		if ( MissionManager.Instance.CurrentWorld != null && MissionManager.Instance.CurrentWorld.GetNameKey() == "ArenaWorld" )
			MissionManager.Instance.CurrentWorld = WorldDatabase.Instance.Get("World");
		SetSelectedWorld( MissionManager.Instance.CurrentWorld ?? WorldDatabase.Instance.Get("World") );
		// The main camera stays off while this screen is active; ExitAction turns it back on.
		UIManager.Instance.GetComponent<Camera>( "Main Camera" ).enabled = false;

		// Flag value 0 means the tutorial has not been seen. Setting the flag to 1 and scheduling
		// a save keeps the tutorial from showing again.
		if ( GameLogic.Instance.StuffDoneFlags.GetFlagAsInt( StuffDoneFlags.MISSION_TUTORIAL ) == 0 )
		{
			var tutorial = new Conversation( new ConversationElement[]
			{
				new ConversationLine( "MissionTutorial_Step1" ),
				new ConversationPrefab("prefabs/UI/Conversation/MissionTutorialImage"),
				new ConversationIcons("assets://heroes-icons/hunter_icon"),
				new ConversationShow()
			} );
			ConversationManager.Instance.StartConversation( tutorial );
			GameLogic.Instance.StuffDoneFlags.SetFlag( StuffDoneFlags.MISSION_TUTORIAL, 1 );
			GameLogic.Instance.ScheduleSaveGame();
		}
		return true;
	}

	/// <summary>
	/// Shows the badge only when the progress points inside the zone's mission count at an
	/// unlocked, uncompleted mission. Example: a zone with 5 missions and MissionIndex 5 hides the
	/// badge, because the zone is exhausted. The method reads SelectedWorld, which must therefore
	/// be assigned before the call.
	/// </summary>
	void UpdateNewMissionIcon( WorldProgress progress, GameObject icon, DifficultyTier difficulty )
	{
		if ( SelectedWorld != null && progress != null && SelectedWorld.GetZone( progress.ZoneIndex ) != null )
		{
			int maxmissions = SelectedWorld.GetZone( progress.ZoneIndex ).GetNumberOfMissions();
			if ( progress.MissionIndex < maxmissions
				&& MissionManager.Instance.HasUnlockedMission( SelectedWorld.GetNameKey(), progress.ZoneIndex, progress.MissionIndex, difficulty ) 
				&& !MissionManager.Instance.HasCompletedMission( SelectedWorld.GetNameKey(), progress.ZoneIndex, progress.MissionIndex, difficulty ) )
				UIManager.Instance.EnableObject( icon, true );
			else
				UIManager.Instance.EnableObject( icon, false );
		}
		else
		{
			UIManager.Instance.EnableObject( icon, false );
		}
	}

	bool IsRefreshScheduled = false;
	public override bool LoopAction()
	{
		MissionManager.Instance.RetrieveEventsIfNecessary();
		// The flag is cleared before the rebuild, so several ScheduleRefresh calls in one frame
		// cause only one rebuild.
		if ( IsRefreshScheduled )
		{
			IsRefreshScheduled = false;
			RefreshShopList();
		}

		if ( !Refreshing && GameLogic.Periodic( 0.5f ) )
		{
			// Polling stops at the first entry whose item should no longer be displayed, so later
			// entries are not polled on that tick.
			foreach ( var shop in ShopScripts )
			{
				shop.LoopAction();
				if ( !shop.Item.DisplayItem() )
					break;
			}
		}

		return true;
	}

	/// <summary>
	/// Defers the shop rebuild to the next LoopAction rather than rebuilding right away.
	/// </summary>
	public void ScheduleRefresh()
	{
		IsRefreshScheduled = true;
	}

	/// <summary>
	/// Reverses EntryAction: it restores the camera and the main menu, and hides the list, the info
	/// panel and the screen.
	/// </summary>
	public override bool ExitAction()
	{
		UIManager.Instance.GetComponent<Camera>( "Main Camera" ).enabled = true;
		UIManager.Instance.EnableObject( "MainMenuMissions", true );
		UIManager.Instance.ToggleCanvasGroup( "NewMissionsScreen", false );
		HideMissionList();
		HideInfo();
		UIManager.Instance.EnableObject( "NewMissionsScreen", false );
		return true;
	}

	/// <summary>
	/// Needs SelectedWorld to be set, because it is dereferenced without a check.
	/// </summary>
	public void RefreshMapIcons()
	{
		// After a new mission, or with no zone chosen, the fight button reference is dropped, so
		// later selections do not try to hide it.
		if (SelectedZone == null || LastMissionWasNew)
			SelectedFightButton = null;
		int numzones = SelectedWorld.GetNumberOfZones();
		var progress = MissionManager.Instance.GetProgress( SelectedWorld.GetNameKey(), SelectedDifficulty );

		ZoneItems.ForEach( go => { GameObject.Destroy( go ); } );
		ZoneItems.Clear();
		ZoneToMapIcon.Clear();
	
		for ( int i = 0; i < numzones; ++i )
		{
			var zone = SelectedWorld.GetZone( i );
			GameObject resource = null;
			// A zone counts as unlocked when its first mission (index 0) is unlocked at the
			// current difficulty; locked zones get no icon.
			if ( MissionManager.Instance.HasUnlockedMission( SelectedWorld.GetNameKey(), i, 0, SelectedDifficulty )) 
			{
				resource = ResourceManager.Instance.SpawnResource( "Prefabs/UI/MainMenu/MissionScreen/ZoneMapItem" );

				var item = resource.GetComponent<ZoneMapObjectScript>();
				// The icon is marked selected only when its name key matches the selected zone and
				// the last launched mission was not new.
				item.InitZoneObject( SelectedWorld, zone, i, SelectedDifficulty, !LastMissionWasNew && SelectedZone != null && zone.GetNameKey().Equals(SelectedZone.GetNameKey()), this );
				ZoneToMapIcon[zone] = item;

				resource.transform.SetParent( MissionMapIconHolder.transform, false );
				var rectTransform = resource.transform as RectTransform;
				var pos = (Vector2)zone.GetPosition();
				// Anchors are a point in x and a 0.05-tall band in y around the zone position.
				// Example: position (0.3, 0.6) gives x 0.3 and y from 0.575 to 0.625.
				rectTransform.anchorMin = new Vector2( pos.x, pos.y - 0.025f );
				rectTransform.anchorMax = new Vector2( pos.x, pos.y + 0.025f );
				ZoneItems.Add( resource );
			}
		}
		// Runs after the rebuild because ScrollToZone looks the zone up in the freshly filled
		// ZoneToMapIcon.
		ScrollToZone( SelectedZone );
	}

	public void OnClickedBattle( int missionIndex )
	{
		// If an event world has expired, the player gets a dialog instead of a battle. Pressing OK
		// switches back to the base "World" and refreshes the icons.
		if (SelectedWorld.IsEventWorld() && !MissionManager.Instance.IsEventActive(SelectedWorld.GetNameKey()))
		{
			UnityAction refresh = delegate() {
				SetSelectedWorld( WorldDatabase.Instance.Get("World") );
				RefreshMapIcons();
			};
			GenericDialogs.ShowGenericOKDialog( TextManager.GetText("EventHasEnded"), string.Empty, refresh );
		}
		else if ( SelectedZone != null )
		{
			Mission mission = SelectedZone.GetMission( missionIndex );
			// Recorded before loading, so the next RefreshMapIcons knows whether the fight was for
			// a new mission.
			LastMissionWasNew = !MissionManager.Instance.HasCompletedMission( SelectedWorld.GetNameKey(), SelectedZoneIndex, missionIndex, SelectedDifficulty );

			// The callback reads the fields SelectedWorld, SelectedZoneIndex and
			// SelectedDifficulty when it runs. missionIndex and mission are captured as locals at
			// click time.
			GameLogic.Instance.LoadScene( mission.GetScenerySceneName(), true, delegate() 
			{
                PreparationDialogs.InitPreparationDialog(SelectedWorld, SelectedZoneIndex, missionIndex, mission, SelectedDifficulty);
                PreparationDialogs.ShowPreparationDialog();
			});
			Analytics.Instance.GenericSendEvent( "ButtonClick", "MissionsScreen", String.Format( "OpenPreparation {0}", mission.GetAnalyticsName( SelectedDifficulty ) ) );
		}
	}

	public void OnClickedInfo( int missionIndex )
	{
		if ( SelectedZone != null )
		{
			Mission mission = SelectedZone.GetMission( missionIndex );
			// Passes the current difficulty. ShowMissionInfo uses SelectedZoneIndex, so the
			// mission must belong to the selected zone.
			ShowMissionInfo( mission, SelectedDifficulty, missionIndex );
		}
	}

	public void SetSelectedWorld( World world )
	{
		// All changes wait for the world's bundles to load. The failure callback does nothing, so
		// the previous world stays selected if loading fails.
		RequiredAssetBundles requiredAssetBundles = new RequiredAssetBundles();
		requiredAssetBundles.AddRequiredAssetBundles ( world );		

		GameLogic.Instance.LoadRequiredAssetBundles( requiredAssetBundles, delegate() {
			// Assigned first, because UpdateNewMissionIcon and UpdateWorldList both read
			// SelectedWorld.
			SelectedWorld = world;

			var sprite = world.GetBackgroundSprite();
			UIManager.Instance.SetSprite( UIManager.Instance.Find( "MapBackground" ), sprite );
			var arf = UIManager.Instance.GetComponent<AspectRatioFitter>( "MapBackground" );
			// Matches the fitter to the sprite's proportions, for example 2048x512 gives 4. With
			// no sprite it falls back to 5.
			if ( arf )
			{
				// unity owns this one, so we can't declare aspectratio to be null
				if ( sprite != null )
					arf.aspectRatio = sprite.rect.width / sprite.rect.height;
				else
					arf.aspectRatio = 5f;
			}

			string nameKey = world.GetNameKey();
			UpdateNewMissionIcon( MissionManager.Instance.GetProgress( nameKey, DifficultyTier.NORMAL ), UIManager.Instance.Find( "NormalNewContent" ), DifficultyTier.NORMAL );
			UpdateNewMissionIcon( MissionManager.Instance.GetProgress( nameKey, DifficultyTier.HARD ), UIManager.Instance.Find( "HardNewContent" ), DifficultyTier.HARD );
			UpdateNewMissionIcon( MissionManager.Instance.GetProgress( nameKey, DifficultyTier.VERY_HARD ), UIManager.Instance.Find( "VeryHardNewContent" ), DifficultyTier.VERY_HARD );

			// A fight button shown for the previous world's zone is hidden and forgotten.
			if (SelectedFightButton != null) {
				UIManager.Instance.EnableObject( SelectedFightButton, false );
				SelectedFightButton = null;
			}

			// If the tier is unchanged, SelectedZone is kept. Either way the map icons are rebuilt
			// for the new world.
			SetDifficulty( MissionManager.Instance.CurrentDifficulty );

			UpdateWorldList();	
		}, delegate() { } );
	}

	/// <summary>
	/// Hides the previously shown fight button before showing the new one, so at most one is
	/// visible. The Unity bool check also treats a destroyed button as absent.
	/// </summary>
	public void SetSelectedZone( Zone zone, int index, GameObject FightButton )
	{
		SelectedZone = zone;
		SelectedZoneIndex = index;

		if (SelectedFightButton)
			UIManager.Instance.EnableObject( SelectedFightButton, false );
		SelectedFightButton = FightButton;
		UIManager.Instance.EnableObject( FightButton, true );

		ScrollToZone( SelectedZone );
	}

	public void ScrollToZone( Zone zone )
	{
		// Does nothing for a null zone or for a zone without an icon, such as a locked zone.
		if (zone == null)
			return;

		ZoneMapObjectScript mapObject;
		if (ZoneToMapIcon.TryGetValue(zone, out mapObject))
			MapScrollScript.ScrollTo( mapObject.gameObject );
	}

	public void SetDifficulty( DifficultyTier difficulty )
	{
		// A new tier clears the zone selection, since that zone may not be unlocked at the new
		// tier.
		if ( SelectedDifficulty != difficulty )
		{
			SelectedDifficulty = difficulty;
			SelectedZone = null;
		}
		// Of each normal and selected button pair, exactly one is visible.
		UIManager.Instance.EnableObject( UIManager.Instance.Find( "NormalButton" ), SelectedDifficulty != DifficultyTier.NORMAL );
		UIManager.Instance.EnableObject( UIManager.Instance.Find( "NormalSelectedButton" ), SelectedDifficulty == DifficultyTier.NORMAL );

		UIManager.Instance.EnableObject( UIManager.Instance.Find( "HardButton" ), SelectedDifficulty != DifficultyTier.HARD );
		UIManager.Instance.EnableObject( UIManager.Instance.Find( "HardSelectedButton" ), SelectedDifficulty == DifficultyTier.HARD );

		UIManager.Instance.EnableObject( UIManager.Instance.Find( "VeryHardButton" ), SelectedDifficulty != DifficultyTier.VERY_HARD );
		UIManager.Instance.EnableObject( UIManager.Instance.Find( "VeryHardSelectedButton" ), SelectedDifficulty == DifficultyTier.VERY_HARD );

		// Runs even when the tier did not change, so calling this also refreshes the map.
		RefreshMapIcons();
	}

	public void ShowMissionInfo( Mission mission, DifficultyTier difficulty, int missionIndex )
	{
		UIManager.Instance.SetCanvasText( "MissionInfoName", mission.GetName() );
		UIManager.Instance.SetCanvasText( "MissionInfoDescription", mission.GetDescription() );

		// Rewards are drawn fresh each time the panel opens. A missing reward table gives an empty
		// list rather than null.
		var missionDifficulty = mission.GetMissionDifficulty( difficulty );

		List<LootItem> candidates = new List<LootItem>();
		if (missionDifficulty.GetRepeatableRewards() != null)
			candidates = missionDifficulty.GetRepeatableRewards().Draw();

		// Old reward entries are destroyed before the new ones are spawned, so repeated opens do
		// not pile up.
		RepeatableRewardsItems.ForEach( go => { GameObject.Destroy( go ); } );
		RepeatableRewardsItems.Clear();
		RepeatableRewardsItems = LootUtility.Populate( RepeatableRewardsList, candidates, true );

		if ( MissionManager.Instance.HasCompletedMission( SelectedWorld.GetNameKey(), SelectedZoneIndex, missionIndex , difficulty ) )
			UIManager.Instance.ToggleCanvasGroup( "RewardsObtainedOverlay", true );
		else
			UIManager.Instance.ToggleCanvasGroup( "RewardsObtainedOverlay", false );
	
		List<LootItem> loot = new List<LootItem>();
		if (missionDifficulty.GetRewards() != null)
			loot = missionDifficulty.GetRewards().Draw();

		CompletionRewardsItems.ForEach( go => { GameObject.Destroy( go ); } );
		CompletionRewardsItems.Clear();
		// Completion rewards go through LootUtility.Compress before display; repeatable rewards do
		// not.
		CompletionRewardsItems = LootUtility.Populate( CompletionRewardsList, LootUtility.Compress( loot ), true );

		Analytics.Instance.GenericSendEvent( "ButtonClick", "MissionsScreen", String.Format( "MissionInfo {0}", mission.GetAnalyticsName( difficulty ) ) );
		UIManager.Instance.ToggleCanvasGroup( "MissionInfoHolder", true );
		
	}

	public void HideInfo()
	{
		UIManager.Instance.ToggleCanvasGroup( "MissionInfoHolder", false );
	}

	public void ShowMissionList()
	{
		var rectTransform = MissionList.GetComponent<RectTransform>();
		var layoutGroup = MissionList.GetComponent<GridLayoutGroup>();

		var rect = rectTransform.rect;
		// The cell width follows the list's current width, rounded, at a fixed height of 36.3.
		// This runs before the null-zone return, so sizing happens even when nothing is listed.
		layoutGroup.cellSize = new Vector2( Mathf.RoundToInt(rect.width), 36.3f );

		if ( SelectedZone == null )
			return;

		// Unity's Destroy takes effect at the end of the frame, so the old children still exist
		// while the new ones are added.
		foreach ( Transform child in MissionList.transform )
			GameObject.Destroy( child.gameObject );

		int missionNum = SelectedZone.GetNumberOfMissions();
		for ( int i = 0; i < missionNum; ++i )
		{
			var mission = SelectedZone.GetMission( i );

			GameObject resource = null;
			// Completed takes priority over unlocked, and anything neither completed nor unlocked
			// gets the disabled prefab.
			if ( MissionManager.Instance.HasCompletedMission( SelectedWorld.GetNameKey(), SelectedZoneIndex, i, SelectedDifficulty ) )
			{
				resource = ResourceManager.Instance.SpawnResource( "Prefabs/UI/MainMenu/MissionScreen/NewMissionListItemCompleted" );
			}
			else if ( MissionManager.Instance.HasUnlockedMission( SelectedWorld.GetNameKey(), SelectedZoneIndex, i, SelectedDifficulty ) )
			{
				resource = ResourceManager.Instance.SpawnResource( "Prefabs/UI/MainMenu/MissionScreen/NewMissionListItemAvailable" );
				// The highlight stays on only for available missions in "Zone1" at NORMAL
				// difficulty.
				if ( SelectedDifficulty != DifficultyTier.NORMAL || SelectedZone.GetNameKey() != "Zone1")
				{
					var highlight = resource.transform.Find( "Button/Highlight" );
					if ( highlight )
						UIManager.Instance.EnableObject( highlight.gameObject, false );
				}
			}
			else
			{
				resource = ResourceManager.Instance.SpawnResource( "Prefabs/UI/MainMenu/MissionScreen/NewMissionListItemDisabled" );
			}

			if ( resource )
			{
				resource.transform.SetParent( MissionList.transform, false );
				var item = resource.GetComponent<MissionListItemScript>();
				if ( item )
					item.InitMissionObject( SelectedWorld, SelectedZoneIndex, i, mission, SelectedDifficulty, this );
			}
		}

		UIManager.Instance.ToggleCanvasGroup( "MissionListHolder", true );
	}

	public void HideMissionList()
	{
		UIManager.Instance.ToggleCanvasGroup( "MissionListHolder", false );
	}

	public override void GetRequiredAssetBundles( RequiredAssetBundles result )
	{
		// Declares the bundles this state needs: every owned hero, the current world and the sound
		// bundles.
		var heroes = Player.Instance.GetHeroes();
		for ( int i = 0; i < heroes.Count; ++i )
			result.AddRequiredAssetBundles( heroes[i] );

		result.AddRequiredAssetBundles( MissionManager.Instance.CurrentWorld );

		GameLogic.Instance.LoadSoundAssetBundles( result );
	}

	/// <summary>
	/// Rebuilds the world list once the event list has been retrieved.
	/// </summary>
	public void OnReceivedEvents()
	{
		UpdateWorldList();
	}

	void UpdateWorldList()
	{
		var worlds = new List<string>();
		// The base "World" is always first; event worlds follow it. Only entries after index 0 get
		// the events expiry date.
		worlds.Add( "World" );
		worlds.AddRange( MissionManager.Instance.Events );

		foreach ( Transform child in WorldsList.transform )
			GameObject.Destroy( child.gameObject );

		for ( int i = 0; i < worlds.Count; ++i )
		{
			// Names that the database cannot resolve are skipped.
			var world = WorldDatabase.Instance.Get( worlds[i] );
			if ( world != null )
			{
				var resource = ResourceManager.Instance.SpawnResource( "Prefabs/UI/MainMenu/MissionScreen/WorldListItem" );
				if ( resource )
				{
					resource.transform.SetParent( WorldsList.transform, false );
					resource.GetComponentInChildren<WorldListItemScript>()
						.InitWorldObject( world
							, i > 0 ? MissionManager.Instance.EventsExpiryDate : null
							, world.GetNameKey() == SelectedWorld.GetNameKey() );
				}
			}
		}
	}

	void RefreshShopList()
	{
		Refreshing = true;

		var items = ShopDatabase.Instance.GetFreeShopItems();
		// Sorts by item type, then cost, then name, which fixes the display and polling order.
		items = items
				.OrderBy( a => a.GetItemType() )
				.ThenBy( a => a.GetCost() )
				.ThenBy( a => a.GetName() ).ToList();

		ShopListItems.ForEach( go => { GameObject.Destroy( go ); } );
		ShopListItems.Clear();
		ShopScripts.Clear();

		foreach ( var item in items )
		{
			// Only items whose DisplayItem() is true get an entry, so ShopScripts holds only
			// displayed items.
			if ( item.DisplayItem() )
			{
				var resource = ResourceManager.Instance.SpawnResource( "Prefabs/UI/MainMenu/MissionScreen/MissionChestListItem" );

				// SetParent keeps world position here, so the scale and local position are reset
				// explicitly afterwards.
				resource.transform.SetParent( ShopList.transform );
				resource.transform.localScale = GameLogic.AutoLocalScale;
				resource.transform.localPosition = Vector3.zero;
				var shop = resource.GetComponent<ShopObjectScript>();
				ShopScripts.Add( shop );
				shop.InitShopObject( resource, item, this );

				ShopListItems.Add( resource );
			}
		}

		Refreshing = false;
	}

    public override bool HasGlobalChat()
    {
        return true;
    }

}
